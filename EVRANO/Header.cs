/*
 * Holds a data column's title and fixed output size for the property grid. Both are read and
 * written through a HeaderRow when one is attached, and through local fields otherwise. The local
 * fields are seeded from the row at construction.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using EVRANO.General;

namespace EVRANO.General
{
  [TypeConverter(typeof(EVRANO.HeaderConverter))]
  class Header
  {
    public Header()
    {
    }
    public Header(RangeSetting parent, EVRANODataSet.HeaderRow row)
    {
      _row = row;
      _parent = parent;

      if (row != null)
      {
        title = row.Name;
        size = row.Size;
      }
    }
    /// <summary>
    /// Copies the title and size but shares the same row and parent, so edits through either copy's
    /// Title or Size reach the one HeaderRow when a row is attached.
    /// </summary>
    public Header(Header header)
    {
      _row = header._row;
      _parent = header._parent;

      title = header.title;
      size = header.size;
    }
    [Browsable(false)]
    public EVRANODataSet.HeaderRow Row
    {
      get
      {
        return _row;
      }
      set
      {
        _row = value;
      }
    }
    [Browsable(false)]
    public RangeSetting Parent
    {
      get
      {
        return _parent;
      }
      set
      {
        _parent = value;
      }
    }
    [Browsable(false)]
    public short Index
    {
      // Without a row the index reads as -1.
      get
      {
        if (_row != null) return _row.Index;
        else return -1;
      }
      // Writes are dropped when no row is attached.
      set
      {
        if (_row != null) _row.Index = value;
      }
    }
    [Category("General")]
    [Description("The title of a data column")]
    public string Title
    {
      get
      {
        if (_row != null)
          return _row.Name;
        else
          return title;
      }
      // With a row, the local title is updated too, so it still holds the name if the row is later
      // detached. Writing the current name changes nothing.
      set
      {
        if (_row != null && _row.Name != value)
        {
          _row.Name = value;
          title = value;
        }
        else if (_row == null && title != value)
          title = value;
      }
    }
    [Category("General"), DefaultValue("25")]
    [Description("When outputting data, each data field has a fixed size, so each field has a predictable location in the RTD stream. The default size is 25, but you can set any number less than 1000.")]
    public short Size
    {
      get
      {
        if (_row != null)
          return _row.Size;
        else
          return this.size;
      }
      set
      {
        if (_row != null)
          _row.Size = value;
        else
          this.size = value;
      }
    }
    private EVRANODataSet.HeaderRow _row;
    private RangeSetting _parent;
    private string title = "";
    private short size = 25;
  }
}
