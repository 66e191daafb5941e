/*
 * Tests the flags drop-down editor with a fake editor service that ticks chosen items in the
 * CheckedListBox the editor hands to it. They also check that a saved key supplied through a
 * LicenseContext still leaves the control without an engine. The ticks happen inside
 * DropDownControl, so the results rely on the editor reading the list after that call returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using WELRONEX.MetaDraw;
using Xunit;

namespace WELRONEX.MetaDraw.Tests
{
	public class EditorTests
	{
		// The property grid's drop-down service: it checks the given items while "dropped down".
		private class DropDown : IWindowsFormsEditorService, IServiceProvider
		{
			/// <summary>
			/// Item texts to tick. It is empty by default, so nothing new is picked.
			/// </summary>
			public string[] Check = new string[0];

			public object GetService(Type type)
			{
				// Returns itself only for the editor service and null for any other type.
				return type == typeof(IWindowsFormsEditorService) ? this : null;
			}

			public void DropDownControl(Control control)
			{
				CheckedListBox list = (CheckedListBox)control;
				// Each name in Check must be an item of the list.
				foreach (string item in Check) list.SetItemChecked(list.Items.IndexOf(item), true);
			}

			public void CloseDropDown()
			{
			}

			public DialogResult ShowDialog(Form dialog)
			{
				return DialogResult.None;
			}
		}

		[Fact]
		public void FlagsEditorReturnsThePickedFlagsOrTheOldValue()
		{
			EnumFlagsEditor editor = new EnumFlagsEditor();
			DropDown service = new DropDown();
			Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.DropDown, editor.GetEditStyle(null));
			object old = EditFlags.Move;
			// With nothing ticked, the very same boxed object comes back, not just an equal value.
			Assert.Same(old, editor.EditValue(null, service, old));
			service.Check = new[] { "Select", "Resize" };
			// Ticks add to the old value: Move stays set alongside Select and Resize.
			Assert.Equal(EditFlags.Move | EditFlags.Select | EditFlags.Resize, editor.EditValue(null, service, old));
		}

		[Fact]
		public void CheckedListKeepsTheFlagsConsistent()
		{
			DropDown service = new DropDown { Check = new[] { "All" } };
			Assert.Equal(ObjHotSpot.All, new EnumFlagsEditor().EditValue(null, service, ObjHotSpot.None));
			service.Check = new[] { "None" };
			// Ticking None clears Click and Cursor, giving None.
			Assert.Equal(ObjHotSpot.None, new EnumFlagsEditor().EditValue(null, service, ObjHotSpot.Click | ObjHotSpot.Cursor));
		}

		private class KeyContext : LicenseContext
		{
			public override string GetSavedLicenseKey(Type type, System.Reflection.Assembly resourceAssembly)
			{
				return "ANY-KEY-0000";
			}
		}

		[Fact]
		public void AKeyInTheContextStillGrantsNoEngine()
		{
			// A saved key is present, yet the licence's LicenseKey is null.
			License licence = new MetaDrawLicenseProvider().GetLicense(new KeyContext(), typeof(MetaDraw), null, false);
			Assert.Null(licence.LicenseKey);
			LicenseContext saved = LicenseManager.CurrentContext;
			// The global context is restored in finally, so later tests see the original.
			LicenseManager.CurrentContext = new KeyContext();
			try
			{
				using (MetaDraw md = new MetaDraw())
				{
					md.AddObject(ObjectTypes.Rectangle);
					// A control built under that context still ignores AddObject.
					Assert.Equal(0, md.get_ObjCount(ObjHandle.MainContainer));
				}
			}
			finally
			{
				LicenseManager.CurrentContext = saved;
			}
		}
	}
}
