// Stand-in for the Win32 calls (user32) that MetaDraw.cs makes: there is no user32 under
// Mono. Window style bits are kept per window so the BorderStyle setter's bit logic holds,
// and the engine draws them; key messages go to the engine attached to the window.
using System.Collections.Generic;
using System.Windows.Forms;

namespace WELRONEX.MetaDraw
{
	internal static unsafe partial class Module1
	{
		private const uint WM_KEYDOWN = 0x0100;
		private const uint SWP_FRAMECHANGED = 0x0020;
		private static readonly Dictionary<long, int> s_WindowLongs = new Dictionary<long, int>();

		public static int GetWindowLongW(int hWnd, int index)
		{
			int v;
			return s_WindowLongs.TryGetValue(((long)hWnd << 32) | (uint)index, out v) ? v : 0;
		}

		public static int SetWindowLongW(int hWnd, int index, int value)
		{
			int old = GetWindowLongW(hWnd, index);
			s_WindowLongs[((long)hWnd << 32) | (uint)index] = value;
			return old;
		}

		public static int SetWindowPos(int hWnd, int hWndAfter, int x, int y, int cx, int cy, uint flags)
		{
			MDEngine e;
			if ((flags & SWP_FRAMECHANGED) != 0 && MDEngine.s_Windows.TryGetValue(hWnd, out e)) e.Invalidate();
			return 1;
		}

		public static int SendMessageW(int hWnd, uint msg, uint wParam, int lParam)
		{
			MDEngine e;
			if (msg == WM_KEYDOWN && MDEngine.s_Windows.TryGetValue(hWnd, out e)) e.KeyDown((Keys)wParam | Control.ModifierKeys);
			return 0;
		}

		public static uint GetMouseKeysState()
		{
			return (uint)Control.MouseButtons | (uint)Control.ModifierKeys;
		}
	}
}
