// Stand-in for the native MetaDraw engine's data structures (CMDrawWrapper, TMetaDraw,
// TMContainer, TMObject) and its licence checker (CLicenseChecker), which the original
// mixed C++/CLI assembly compiled from C++. Only what MetaDraw.cs reads and calls is here;
// the engine's state beyond these fields lives in MDEngine (stubs/MDEngine.cs).
using System;
using System.Runtime.InteropServices;
using WELRONEX.MetaDraw;

namespace WELRONEX.MetaDraw
{
	// The engine object as the C++ base class saw it: the wrapper starts with it.
	internal struct TMetaDraw
	{
		public IntPtr m_hEngine;	// GCHandle of the MDEngine
	}

	// An engine object or container handed out by pointer: names it by its id.
	internal partial struct TMObject
	{
		public uint m_uId;
	}

	internal struct TMContainer
	{
		public TMObject m_Obj;
	}

	internal struct TClipRect
	{
		public int Left;
		public int Top;
		public int Width;
		public int Height;
	}

	internal unsafe struct CMDrawWrapper
	{
		public TMetaDraw m_Base;
		public int Initialized;
		public int hWnd;
		public int NoRedraw;
		public RepaintType Repaint;
		public OpenDrawStyle OpenDraw;
		public int ShowNotVisible;
		public ScaleUnits ScaleUnits;
		public MousePointer MousePointer;
		public AutoScaleMode AutoScale;
		public int ZCenter;
		public int DetectHotSpots;
		public ModificationFlags Modifications;
		public int WarnUnsupportedOS;
		public PictureType PictureType;
		public int PictureChanged;
		public PictureFlags PictureOptions;
		public int PicBackColor;
		public int BorderColor;
		public int EditMode;
		public short HitSensitivity;
		public EditFlags Allow;
		public EventMasks EventMask;
		public ScrollType ScrollMode;
		public int ScrollKeyboard;
		public ScrollBarStyle ScrollBars;
		public int ScrollCheck;
		public short GridShow;
		public short GridStyle;
		public int GridColor;
		public int GridAlign;
		public int GridWidth;
		public int GridHeight;
		public int ExportLeft;
		public int ExportTop;
		public int ExportWidth;
		public int ExportHeight;
		public TClipRect Clip;
		public ExportFlags ExportOptions;
		public float ScaleFactor;
		public TMContainer* PictMain;
		public uint PictImage;
		public char* HSTargetFrame;
		public char* HSHostName;

		// new CMDrawWrapper(sink): the engine with the control's default settings
		public static CMDrawWrapper* New()
		{
			CMDrawWrapper* p = (CMDrawWrapper*)Marshal.AllocHGlobal(sizeof(CMDrawWrapper));
			*p = new CMDrawWrapper();
			p->m_Base.m_hEngine = GCHandle.ToIntPtr(GCHandle.Alloc(new MDEngine(p)));
			return p;
		}

		public static void Delete(CMDrawWrapper* p)
		{
			if (p == null) return;
			GCHandle h = GCHandle.FromIntPtr(p->m_Base.m_hEngine);
			((MDEngine)h.Target).Free();
			h.Free();
			Marshal.FreeHGlobal(new IntPtr(p));
		}
	}

	// The licence checker: this stand-in grants no licence, whatever it is given.
	internal unsafe struct CLicenseChecker
	{
		public int m_iRefs;

		public static CLicenseChecker* New(int product)
		{
			return null;
		}

		public static CLicenseChecker* New(string key)
		{
			return null;
		}

		public void Up()
		{
			m_iRefs++;
		}

		public void Down()
		{
			m_iRefs--;
		}
	}
}
