/*
 * Supplies property-grid editors for the control: one shows a checked drop-down list to edit a
 * flags value, the other opens a modal box with the version and whether the owning control is
 * licensed. Each EditValue hands back the value it was given unless the drop-down list reports a
 * change, so a cancelled edit or a missing service leaves the property as it was.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace WELRONEX.MetaDraw
{
	public class EnumFlagsEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service;

			// With no provider or no value there is nothing to edit, and the same holds below when
			// no editor service is offered.
			if ((provider == null) || (value == null)) return value;
			service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (service == null) return value;

			using (CheckedListBoxEx list = new CheckedListBoxEx(value))
			{
				service.DropDownControl(list);
				// EditValue is read before the using block disposes the list; when IsChanged is
				// false the original object is returned.
				if (list.IsChanged()) return list.EditValue;
			}

			return value;
		}
	}

	public class AboutPropEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// When there is no context, or the edited instance is not a MetaDraw, the box opens
			// with no owner and reports Not licensed.
			AboutBox.Show((context != null) ? context.Instance as MetaDraw : null);
			return value;
		}
	}

	internal class AboutBox : Form
	{
		public AboutBox(MetaDraw owner)
		{
			Label label;
			Button button;

			Text = "About MetaDraw";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 130);

			label = new Label();
			label.SetBounds(12, 12, 296, 70);
			label.Text = "WELRONEX MetaDraw for .NET\r\nVersion " + Version(20004) + "\r\n" +
				(((owner != null) && owner.Licensed) ? "Licensed" : "Not licensed");
			Controls.Add(label);

			button = new Button();
			button.SetBounds(233, 92, 75, 26);
			button.Text = "OK";
			button.DialogResult = DialogResult.OK;
			Controls.Add(button);
			AcceptButton = button;
		}

		// 20004 is 2.0.4: major, minor, two digits of build
		public static string Version(int about)
		{
			// Worked: 20004 / 10000 = 2, 20004 / 100 % 100 = 0, 20004 % 100 = 4; the build must
			// stay below 100 to be encoded.
			return (about / 10000) + "." + (about / 100 % 100) + "." + (about % 100);
		}

		public static void Show(MetaDraw owner)
		{
			// The box is disposed once ShowDialog returns, and the owner passed in is the window
			// it centres on.
			using (AboutBox box = new AboutBox(owner))
				box.ShowDialog(owner);
		}
	}
}
