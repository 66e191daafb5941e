using System;
using System.Drawing;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using WELRONEX.MetaDraw;
using Xunit;

namespace WELRONEX.MetaDraw.Tests
{
	// Tests begin behind the licence check: the engine is created and attached to a new
	// control in the place the licensed constructor would put it.
	internal static class Engine
	{
		public static T Attach<T>(T ctl) where T : MetaDraw
		{
			// The wrapper type is internal and found by name; if it is renamed this returns null
			// and the next lines throw.
			Type wrapper = typeof(MetaDraw).Assembly.GetType("WELRONEX.MetaDraw.CMDrawWrapper");
			// Owned by MetaDraw with visibility checks skipped, the method may store into the
			// private m_pMDraw field.
			DynamicMethod attach = new DynamicMethod("Attach", null, new[] { typeof(MetaDraw) }, typeof(MetaDraw), true);
			ILGenerator il = attach.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Call, wrapper.GetMethod("New"));
			il.Emit(OpCodes.Stfld, typeof(MetaDraw).GetField("m_pMDraw", BindingFlags.NonPublic | BindingFlags.Instance));
			il.Emit(OpCodes.Ret);
			attach.Invoke(null, new object[] { ctl });
			return ctl;
		}

		// A licensed control on a form, as a host would place it: 400 by 400 pixels, frame 0..1000.
		public static Host Hosted()
		{
			Host ctl = Attach(new Host());
			Form form = new Form { ClientSize = new Size(420, 420) };
			ctl.SetBounds(0, 0, 400, 400);
			ctl.ScrollBars = ScrollBarStyle.None;
			form.Controls.Add(ctl);
			form.CreateControl();
			// EndInit runs only once the control has a window.
			Assert.NotEqual(IntPtr.Zero, ctl.Handle);
			ctl.EndInit();
			// Set after EndInit: 6000 across 400 pixels is 15 units a pixel, the factor the hit
			// test expects.
			ctl.PicXSize = 6000;
			ctl.PicYSize = 6000;
			return ctl;
		}

		public static Bitmap Export(MetaDraw ctl)
		{
			Bitmap b = new Bitmap(ctl.Width, ctl.Height);
			using (Graphics g = Graphics.FromImage(b)) ctl.ExportDC(g);
			return b;
		}
	}

	// The control with the mouse and key input WinForms would give it.
	internal class Host : MetaDraw
	{
		/// <summary>
		/// Calls the protected handlers directly, so no window messages are involved; anything
		/// other than down or move is an up.
		/// </summary>
		public void Mouse(string what, int x, int y, MouseButtons b = MouseButtons.Left, int clicks = 1)
		{
			MouseEventArgs e = new MouseEventArgs(b, clicks, x, y, 0);
			if (what == "down") OnMouseDown(e);
			else if (what == "move") OnMouseMove(e);
			else OnMouseUp(e);
		}

		public void Drag(int x0, int y0, int x1, int y1)
		{
			Mouse("down", x0, y0);
			// The midpoint step makes the drag more than one move event.
			Mouse("move", (x0 + x1) / 2, (y0 + y1) / 2, MouseButtons.Left);
			Mouse("move", x1, y1, MouseButtons.Left);
			Mouse("up", x1, y1);
		}

		public void Key(Keys k)
		{
			OnKeyDown(new KeyEventArgs(k));
		}

		public void Type(string s)
		{
			foreach (char c in s) OnKeyPress(new KeyPressEventArgs(c));
		}
	}
}
