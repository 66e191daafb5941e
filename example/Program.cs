/*
 * Builds a window with a MetaDraw control set to draw rectangles over a grid, and a bottom label
 * showing each Change event's type, then runs it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WELRONEX.MetaDraw;

namespace MetaDrawExample
{
	// A host form with one MetaDraw control: draw rectangles with the mouse.
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Form form = new Form { Text = "MetaDraw example", ClientSize = new Size(480, 400) };
			MetaDraw draw = new MetaDraw { Dock = DockStyle.Fill };
			Label status = new Label { Dock = DockStyle.Bottom, Height = 20 };

			draw.EditMode = EditMode.Rectangle;
			draw.GridShow = GridView.Under;
			draw.Change += (s, e) => status.Text = "Change: " + e.Type;

			// The fill control is added before the status label, so WinForms docks the label along
			// the bottom first and the drawing area fills only what remains above it.
			form.Controls.Add(draw);
			form.Controls.Add(status);
			Application.Run(form);
		}
	}
}
