/*
 * Exposes one field of a package to a PropertyGrid, showing only Name and Mask as browsable. When
 * a PackageFieldRow from the dataset is attached, every property reads and writes that row;
 * otherwise the values live in private fields of the object. Setting Mask on an attached field
 * also sets the row's Length to the mask length and moves the parent package row's Length by the
 * same difference. PackageFieldConverter shows a field as its name and mask and lets the grid
 * expand it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Web;

namespace EVRANO
{
	/// <summary>
	/// The converter supplies the "Name (Mask)" text the grid shows for this object.
	/// </summary>
	[TypeConverter(typeof(PackageFieldConverter))]
    internal class PackageFieldSetting
	{
		private General.EVRANODataSet.PackageFieldRow _row;
		private PackageSetting _parent;
		[Browsable(false)]
		public General.EVRANODataSet.PackageFieldRow Row
		{
			get { return _row; }
			set { _row = value; }
		}

		/// <summary>
		/// This constructor leaves _row and _parent null, so every property uses the private
		/// fields.
		/// </summary>
		internal PackageFieldSetting() {}

		internal PackageFieldSetting(
			PackageSetting parent, General.EVRANODataSet.PackageFieldRow row)
		{
			_row = row;
			_parent = parent;
		}

		/// <summary>
		/// An unattached field reports -1 until an index is set.
		/// </summary>
		private short index = -1;
		[Browsable(false)]
		public short Index
		{
			get
			{
				if (null != _row)
				{
					return _row.Index;
				}
				else
				{
					return index;
				}
			}
			set
			{
				if (null != _row)
				{
					_row.Index = value;
				}
				else
				{
					index = value;
				}
			}
		}

		private short offset;
		[Browsable(false)]
		public short Offset
		{
			get
			{
				if (null != _row)
				{
					return _row.Offset;
				}
				else
				{
					return offset;
				}
			}
			set
			{
				if (null != _row)
				{
					_row.Offset = value;
				}
				else
				{
					offset = value;
				}
			}
		}
		private string value;
		[Browsable(false)]
		public string Value
		{
			get
			{
				if (null != _row)
				{
					return _row.Value;
				}
				else
				{
					// An unattached field never returns null for Value, while an attached one
					// returns the row's value as stored.
					return null != value ? value : string.Empty;
				}
			}
			set
			{
				if (null != _row)
				{
					_row.Value = value;
				}
				else
				{
					this.value = value;
				}
			}
		}

		private string name = string.Empty;
		[Browsable(true),
		 Description("The field name.")]
		public string Name
		{
			get
			{
				if (null != _row)
				{
					return _row.Name;
				}
				else
				{
					return name;
				}
			}
			set
			{
				if (null != _row)
				{
					_row.Name = value;
				}
				else
				{
					name = value;
				}
			}
		}

		private string mask = string.Empty;
		[Browsable(true),
		Description(
"To define a mask, using '#' to represent a number [0-9] and '?' to represent a letter [A-Za-z]. To escape the special characters, putting '' in front of them.")]
		public string Mask
		{
			get
			{
				if (null != _row)
				{
					return _row.Mask;
				}
				else
				{
					return mask;
				}
			}
			set
			{
				if (null != _row)
				{
					// The change in length is taken against the row's current Length before the
					// row is updated. For example, Length 5 and a new mask "###-##-####" of 11
					// characters give +6, so the field becomes 11 and the parent grows by 6. This
					// path needs _parent set, which the two-argument constructor provides.
					short sizeModify = (short)(value.Length - _row.Length);
					_row.Mask = value;
					_row.Length = (short)value.Length;
					_parent.Row.Length += sizeModify;
				}
				else
				{
					mask = value;
				}
			}
		}
	}

	/// <summary>
	/// Type converter that shows a package field as its name and mask.
	/// </summary>
	internal class PackageFieldConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Convert PackageFieldSetting object to string.
		/// </summary>
		/// <param name="context">Type converter context.</param>
		/// <param name="culture">Culture Info.</param>
		/// <param name="value">The property value.</param>
		/// <param name="destType">Destination type.</param>
		/// <returns>string value of the field setting.</returns>
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(string) &&
				value is PackageFieldSetting)
			{
				PackageFieldSetting item = (PackageFieldSetting)value;
				// A field named Zip with mask "#####" shows as "Zip (#####)".
				return item.Name + " (" + item.Mask + ")";
			}

			// Any other destination type or value is left to the expandable converter's default
			// handling.
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
