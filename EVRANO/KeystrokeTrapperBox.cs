/*
 * Captures a key combination and shows it as text. Initialize sets a starting combination, each
 * key-down message replaces it, and Keys reads back the current value.
 */
namespace EVRANO
{
	using System;
	using System.Windows.Forms;
	using System.Diagnostics;

	internal class KeystrokeTrapperBox : TextBox
	{
		private System.Windows.Forms.Keys keys;

		public void Initialize(System.Windows.Forms.Keys keys)
		{
			try
			{
				this.keys = keys;
				// Masking splits the modifier bits (Shift, Ctrl, Alt) from the key code so each
				// part is formatted separately.
				string[] modifiers = EvranoUtility.GetModifiers(Keys.Modifiers & this.keys);
				string key = EvranoUtility.GetKey(Keys.KeyCode & this.keys);
				this.Text = EvranoUtility.FormatKeyString(modifiers, key);
			}
			catch(Exception ex)
			{
				Trace.WriteLine("KeystrokeTrapperBox/Initialize: " + ex.Message);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			try
			{
				// WM_KEYDOWN or WM_SYSKEYDOWN; the latter carries Alt combinations.
				if(msg.Msg == 0x0100 || msg.Msg == 0x0104)
				{
					this.keys = keyData;
					string[] modifiers = EvranoUtility.GetModifiers(Keys.Modifiers & keyData);
					string key = EvranoUtility.GetKey(Keys.KeyCode & keyData);
					this.Text = EvranoUtility.FormatKeyString(modifiers, key);
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLine("KeystrokeTrapperBox/ProcessCmdKey: " + ex.Message);
			}
			// The message still goes to the base handling after capture.
			return base.ProcessCmdKey(ref msg, keyData);
		}

		public System.Windows.Forms.Keys Keys { get { return keys; } }
	}
}
