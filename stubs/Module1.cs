// Stand-in for the native MetaDraw engine's entry points (Module1.*) that MetaDraw.cs
// calls. Each hands on to the engine behind the pointer (MDEngine); their signatures are
// the callers'.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WELRONEX.MetaDraw
{
	internal static unsafe partial class Module1
	{
		private static MDEngine E(TMetaDraw* p)
		{
			return MDEngine.From(p);
		}

		private static MDEngine E(CMDrawWrapper* p)
		{
			return MDEngine.From(&p->m_Base);
		}

		/*
		 * Strings, colours and units
		 */

		public static string PtrToString(char* s)
		{
			return s == null ? null : new string(s);
		}

		// A string allocated for the caller: converted, then freed.
		public static string PtrToStringFree(char* s)
		{
			string r = PtrToString(s);
			if (s != null) Marshal.FreeHGlobal(new IntPtr(s));
			return r;
		}

		internal static void SetString(ref char* field, string s)
		{
			FreeString(ref field);
			field = (char*)Marshal.StringToHGlobalUni(s ?? "");
		}

		internal static void FreeString(ref char* field)
		{
			if (field != null) Marshal.FreeHGlobal(new IntPtr(field));
			field = null;
		}

		public static Color ToColor(uint c)
		{
			return Color.FromArgb((int)(c & 0xFF), (int)((c >> 8) & 0xFF), (int)((c >> 16) & 0xFF));
		}

		public static uint ToColorRef(Color c)
		{
			return (uint)(c.R | (c.G << 8) | (c.B << 16));
		}

		public static int UnitsToTwipsX(CMDrawWrapper* p, float v)
		{
			return (int)Math.Round(v * MDEngine.UnitTwips(p->ScaleUnits));
		}

		public static int UnitsToTwipsY(CMDrawWrapper* p, float v)
		{
			return (int)Math.Round(v * MDEngine.UnitTwips(p->ScaleUnits));
		}

		public static float TwipsToUnitsX(CMDrawWrapper* p, int v)
		{
			return (float)(v / MDEngine.UnitTwips(p->ScaleUnits));
		}

		public static float TwipsToUnitsY(CMDrawWrapper* p, int v)
		{
			return (float)(v / MDEngine.UnitTwips(p->ScaleUnits));
		}

		/*
		 * Window, host and life cycle
		 */

		public static void Attach(CMDrawWrapper* p, int hWnd) { E(p).Attach(hWnd); }
		public static void SetHost(CMDrawWrapper* p, Control ctl) { E(p).Host(ctl); }
		public static void ShowAboutBox(CMDrawWrapper* p) { AboutBox.Show(E(p).m_pCtl as MetaDraw); }
		public static void Detach(TMetaDraw* p) { E(p).Detach(); }
		public static void GotFocus(TMetaDraw* p) { if (E(p).m_pCtl != null) E(p).Invalidate(); }
		public static void Resize(TMetaDraw* p) { E(p).ApplyAutoScale(); }

		public static void Initialize(TMetaDraw* p)
		{
			((CMDrawWrapper*)p)->Initialized = 1;
			E(p).ApplyAutoScale();
		}

		public static bool OnSetCursor(CMDrawWrapper* p, int msg, ushort hitTest) { return E(p).SetCursorMessage(msg, hitTest); }
		public static bool OnScroll(CMDrawWrapper* p, int msg, ushort lo, ushort hi) { return false; }
		public static bool OnMessage(CMDrawWrapper* p, int msg, uint wParam) { return false; }
		public static void KeyDown(TMetaDraw* p, uint key, uint repeat, uint mods) { E(p).KeyDown((Keys)key | (Keys)mods); }
		public static void KeyUp(TMetaDraw* p, uint key, uint repeat, uint mods) { }
		public static void KeyPress(TMetaDraw* p, uint ch, uint repeat, uint mods) { E(p).KeyPress((char)ch); }

		/*
		 * Display settings, frame, view and zoom
		 */

		public static void SetRedraw(TMetaDraw* p, int redraw)
		{
			((CMDrawWrapper*)p)->NoRedraw = redraw != 0 ? 0 : 1;
			E(p).Invalidate();
		}

		public static void UpdateView(TMetaDraw* p, int what, int arg) { E(p).UpdateScrollBars(); E(p).Invalidate(); }
		public static void Refresh(TMetaDraw* p)
		{
			if (E(p).m_pCtl == null || ((CMDrawWrapper*)p)->NoRedraw != 0) return;
			E(p).m_pCtl.Invalidate(true);
			E(p).m_pCtl.Update();
		}
		public static void SetHotSpots(TMetaDraw* p, int on) { ((CMDrawWrapper*)p)->DetectHotSpots = on; }
		public static void SetMousePointer(TMetaDraw* p, int ptr) { ((CMDrawWrapper*)p)->MousePointer = (MousePointer)ptr; E(p).UpdateCursor(); }
		public static void SetEditMode(TMetaDraw* p, int mode) { ((CMDrawWrapper*)p)->EditMode = mode; E(p).CancelEdit(); }

		public static void SetAutoScale(TMetaDraw* p, int mode)
		{
			((CMDrawWrapper*)p)->AutoScale = (AutoScaleMode)mode;
			E(p).ApplyAutoScale();
		}

		public static float GetZoomFactor(TMetaDraw* p) { return E(p).Zoom; }
		public static void SetZoomFactor(TMetaDraw* p, float z) { E(p).Zoom = z; }
		public static int GetPicLeft(TMetaDraw* p) { return E(p).m_iPicLeft; }
		public static int GetPicTop(TMetaDraw* p) { return E(p).m_iPicTop; }
		public static int GetPicWidth(TMetaDraw* p) { return E(p).m_iPicWidth; }
		public static int GetPicHeight(TMetaDraw* p) { return E(p).m_iPicHeight; }
		public static void SetPicFrame(TMetaDraw* p, int v, int idx) { E(p).SetFrame(v, idx); }
		public static int GetPicXOfs(TMetaDraw* p) { return E(p).m_iXOfs; }
		public static int GetPicYOfs(TMetaDraw* p) { return E(p).m_iYOfs; }
		public static int GetPicXSize(TMetaDraw* p) { return E(p).m_iXSize; }
		public static int GetPicYSize(TMetaDraw* p) { return E(p).m_iYSize; }
		public static void SetPicView(TMetaDraw* p, int v, int idx) { E(p).SetView(v, idx); }
		public static int GetOrigWidth(TMetaDraw* p) { return E(p).m_iOrigW; }
		public static int GetOrigHeight(TMetaDraw* p) { return E(p).m_iOrigH; }
		public static void SetOrigSize(TMetaDraw* p, int v, int idx) { E(p).SetOrig(v, idx); }

		public static int ConvertCoord(TMetaDraw* p, int idx, int v)
		{
			MDEngine e = E(p);
			switch (idx)
			{
				case 0: return e.ToLogicX(v);
				case 1: return e.ToLogicY(v);
				case 2: return (int)Math.Round(e.ToClientX(v));
				case 3: return (int)Math.Round(e.ToClientY(v));
			}
			MDEngine.Fail(MDEngine.errArgument, "Invalid coordinate index " + idx);
			return 0;
		}

		public static void SetPicBackColor(TMetaDraw* p, uint c) { ((CMDrawWrapper*)p)->PicBackColor = (int)c; E(p).Invalidate(); }
		public static void SetPicBorderColor(TMetaDraw* p, uint c) { ((CMDrawWrapper*)p)->BorderColor = (int)c; E(p).Invalidate(); }
		public static int GetGradientStyle(TMetaDraw* p) { return E(p).m_iGradient; }
		public static void SetGradientStyle(TMetaDraw* p, int v) { E(p).m_iGradient = v; E(p).Invalidate(); }
		public static int GetBackPictureAlignment(TMetaDraw* p) { return E(p).m_iBackAlign; }
		public static void SetBackPictureAlignment(TMetaDraw* p, int v) { E(p).m_iBackAlign = v; E(p).Invalidate(); }
		public static float GetMarkerSize(TMetaDraw* p) { return E(p).m_fMarker; }
		public static void SetMarkerSize(TMetaDraw* p, float v) { E(p).m_fMarker = v; E(p).Invalidate(); }
		// No GDI metafile DCs or palettes under System.Drawing: MetaDC and Hpal are taken and left unused.
		public static void SetMetaDC(TMetaDraw* p, int dc) { }
		public static void SetHpal(TMetaDraw* p, int hpal) { }

		public static void ExportDC(TMetaDraw* p, IntPtr hdc)
		{
			using (Graphics g = Graphics.FromHdc(hdc)) E(p).Export(g);
		}

		// Where pointers have 64 bits, an int holds only part of a device context's handle, and
		// libgdiplus would abort the process on it.
		public static void ExportDC(TMetaDraw* p, int hdc)
		{
			if (IntPtr.Size == 8) MDEngine.Fail(MDEngine.errArgument, "A 32-bit device context handle cannot reach a device context on this platform; ExportDC(Graphics) can");
			ExportDC(p, new IntPtr(hdc));
		}

		/*
		 * Attributes of the current object(s)
		 */

		public static int GetDrawMode(TMetaDraw* p) { return E(p).CurAttr.DrawMode; }
		public static int GetBackStyle(TMetaDraw* p) { return E(p).CurAttr.BackStyle; }
		public static uint GetBackColor(TMetaDraw* p) { return E(p).CurAttr.BackColor; }
		public static int GetLineStyle(TMetaDraw* p) { return E(p).CurAttr.LineStyle; }
		public static float GetLineWidth(TMetaDraw* p) { return E(p).CurAttr.LineWidth; }
		public static uint GetLineColor(TMetaDraw* p) { return E(p).CurAttr.LineColor; }
		public static int GetFillStyle(TMetaDraw* p) { return E(p).CurAttr.FillStyle; }
		public static uint GetFillColor(TMetaDraw* p) { return E(p).CurAttr.FillColor; }
		public static float GetFontOrient(TMetaDraw* p) { return E(p).CurAttr.FontOrient; }
		public static int GetFontBold(TMetaDraw* p) { return E(p).CurAttr.Bold; }
		public static int GetFontItalic(TMetaDraw* p) { return E(p).CurAttr.Italic; }
		public static int GetFontStrikethru(TMetaDraw* p) { return E(p).CurAttr.Strike; }
		public static int GetFontUnderline(TMetaDraw* p) { return E(p).CurAttr.Under; }
		public static float GetFontSize(TMetaDraw* p) { return E(p).CurAttr.FontSize; }
		public static float GetFontWidth(TMetaDraw* p) { return E(p).CurAttr.FontWidth; }
		public static char* GetFontName(TMetaDraw* p) { return E(p).ReturnString(E(p).CurAttr.FontName); }
		public static int GetFontCharSet(TMetaDraw* p) { return E(p).CurAttr.CharSet; }
		public static uint GetTextColor(TMetaDraw* p) { return E(p).CurAttr.TextColor; }
		public static int GetTextHAlign(TMetaDraw* p) { return E(p).CurAttr.HAlign; }
		public static int GetTextVAlign(TMetaDraw* p) { return E(p).CurAttr.VAlign; }
		public static int GetTextStyle(TMetaDraw* p) { return E(p).CurAttr.TextStyle; }
		public static float GetObjRotation(TMetaDraw* p) { return E(p).CurAttr.Rotation; }
		public static int GetObjShadow(TMetaDraw* p) { return E(p).CurAttr.Shadow; }
		public static uint GetObjShadowColor(TMetaDraw* p) { return E(p).CurAttr.ShadowColor; }
		public static int GetObjShadowOfsX(TMetaDraw* p) { return E(p).CurAttr.ShadowX; }
		public static int GetObjShadowOfsY(TMetaDraw* p) { return E(p).CurAttr.ShadowY; }
		public static int GetLinkStyle(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkStyle[MDEngine.EndIndex(idx)]; }
		public static float GetLinkWidth(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkWidth[MDEngine.EndIndex(idx)]; }
		public static float GetLinkLength(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkLength[MDEngine.EndIndex(idx)]; }
		public static int GetLinkFlags(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkFlags[MDEngine.EndIndex(idx)]; }
		public static uint GetLinkColor(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkColor[MDEngine.EndIndex(idx)]; }

		public static void SetDrawMode(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.DrawMode = (int)v); }
		public static void SetBackStyle(TMetaDraw* p, short v) { E(p).SetAttr(a => a.BackStyle = v); }
		public static void SetBackColor(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.BackColor = v); }
		public static void SetLineStyle(TMetaDraw* p, short v) { E(p).SetAttr(a => a.LineStyle = v); }
		public static void SetLineWidth(TMetaDraw* p, float v) { E(p).SetAttr(a => a.LineWidth = v); }
		public static void SetLineColor(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.LineColor = v); }
		public static void SetFillStyle(TMetaDraw* p, short v) { E(p).SetAttr(a => a.FillStyle = v); }
		public static void SetFillColor(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.FillColor = v); }
		public static void SetFontOrient(TMetaDraw* p, float v) { E(p).SetAttr(a => a.FontOrient = v); }
		public static void SetFontBold(TMetaDraw* p, int v) { E(p).SetAttr(a => a.Bold = v); }
		public static void SetFontItalic(TMetaDraw* p, int v) { E(p).SetAttr(a => a.Italic = v); }
		public static void SetFontStrikethru(TMetaDraw* p, int v) { E(p).SetAttr(a => a.Strike = v); }
		public static void SetFontUnderline(TMetaDraw* p, int v) { E(p).SetAttr(a => a.Under = v); }
		public static void SetFontSize(TMetaDraw* p, float v) { E(p).SetAttr(a => a.FontSize = v); }
		public static void SetFontWidth(TMetaDraw* p, float v) { E(p).SetAttr(a => a.FontWidth = v); }
		public static void SetFontName(TMetaDraw* p, string v) { E(p).SetAttr(a => a.FontName = v); }
		public static void SetFontCharSet(TMetaDraw* p, short v) { E(p).SetAttr(a => a.CharSet = v); }
		public static void SetTextColor(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.TextColor = v); }
		public static void SetTextHAlign(TMetaDraw* p, short v) { E(p).SetAttr(a => a.HAlign = v); }
		public static void SetTextVAlign(TMetaDraw* p, short v) { E(p).SetAttr(a => a.VAlign = v); }
		public static void SetTextStyle(TMetaDraw* p, short v) { E(p).SetAttr(a => a.TextStyle = v); }
		public static void SetObjRotation(TMetaDraw* p, float v) { E(p).SetAttr(a => a.Rotation = v); }
		public static void SetObjShadow(TMetaDraw* p, short v) { E(p).SetAttr(a => a.Shadow = v); }
		public static void SetObjShadowColor(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.ShadowColor = v); }
		public static void SetObjShadowOfsX(TMetaDraw* p, int v) { E(p).SetAttr(a => a.ShadowX = v); }
		public static void SetObjShadowOfsY(TMetaDraw* p, int v) { E(p).SetAttr(a => a.ShadowY = v); }
		public static void SetLinkStyle(TMetaDraw* p, int idx, short v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkStyle[i] = v); }
		public static void SetLinkWidth(TMetaDraw* p, int idx, float v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkWidth[i] = v); }
		public static void SetLinkLength(TMetaDraw* p, int idx, float v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkLength[i] = v); }
		public static void SetLinkFlags(TMetaDraw* p, int idx, short v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkFlags[i] = v); }
		public static void SetLinkColor(TMetaDraw* p, int idx, uint v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkColor[i] = v); }

		/*
		 * Objects, the current object and its members
		 */

		public static ObjHandle GetCurrent(TMetaDraw* p) { return (ObjHandle)E(p).m_iCurrent; }
		public static void SetCurrent(TMetaDraw* p, ObjHandle h) { E(p).SetCurrent((int)h); }
		public static int GetObjCount(TMetaDraw* p, ObjHandle h) { return E(p).Count((int)h); }
		public static int GetObjNumber(TMetaDraw* p) { return E(p).Number; }
		public static void SetObjNumber(TMetaDraw* p, int n) { E(p).Number = n; }
		public static void AddObject(TMetaDraw* p, int type, int flags) { E(p).AddObject(type); }
		public static void RemoveObject(TMetaDraw* p, ObjHandle h) { E(p).RemoveObject((int)h); }
		public static void Clear(TMetaDraw* p) { E(p).Clear(); }
		public static void ObjMove(TMetaDraw* p, int move) { E(p).Move((ObjMove)move); }
		public static int GetObjType(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Type; }
		public static void SetObjType(TMetaDraw* p, int type) { E(p).SetType(type); }
		public static int GetObjState(TMetaDraw* p, int idx) { return E(p).GetState(idx); }
		public static void SetObjState(TMetaDraw* p, int idx, int v) { E(p).SetState(idx, v); }
		public static int GetObjHotSpot(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Status & MDObj.stHotSpot; }
		public static void SetObjHotSpot(TMetaDraw* p, int v) { E(p).SetObj(o => o.Status = (o.Status & ~MDObj.stHotSpot) | (v & MDObj.stHotSpot), ChangeType.Changed); }
		public static int GetObjStatus(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Status; }
		public static void SetObjStatus(TMetaDraw* p, int v) { E(p).SetObj(o => o.Status = v, ChangeType.Changed); }
		public static int GetObjBound(TMetaDraw* p, int idx) { return E(p).Bound(idx); }
		public static int GetObjResolution(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Resolution; }
		public static void SetObjResolution(TMetaDraw* p, int v) { E(p).SetObj(o => o.Resolution = v, ChangeType.Changed); }
		public static char* GetText(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? null : E(p).ReturnString(o.Text); }
		public static void SetText(TMetaDraw* p, string v) { E(p).SetObj(o => o.Text = v ?? "", ChangeType.Changed); }
		public static char* GetObjURL(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? null : E(p).ReturnString(o.URL); }
		public static void SetObjURL(TMetaDraw* p, string v) { E(p).SetObj(o => o.URL = v ?? "", ChangeType.Changed); }
		public static char* GetObjTag(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? null : (char*)Marshal.StringToHGlobalUni(o.Tag); }
		public static void SetObjTag(TMetaDraw* p, string v) { E(p).SetObj(o => o.Tag = v ?? "", ChangeType.Changed); }
		public static int GetObjTagsCount(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Tags.Count; }

		public static void SetObjTagsCount(TMetaDraw* p, short n)
		{
			E(p).SetObj(o =>
			{
				while (o.Tags.Count < n) o.Tags.Add("");
				if (o.Tags.Count > n) o.Tags.RemoveRange(Math.Max(0, (int)n), o.Tags.Count - Math.Max(0, (int)n));
			}, ChangeType.Changed);
		}

		public static char* GetObjTagsName(TMetaDraw* p, short idx)
		{
			MDObj o = E(p).Cur;
			if (o == null || idx < 0 || idx >= o.Tags.Count) return null;
			return E(p).ReturnString(o.Tags[idx]);
		}

		public static void SetObjTagsName(TMetaDraw* p, short idx, string v)
		{
			MDObj c = E(p).Cur;
			if (c == null || idx < 0 || idx >= c.Tags.Count) MDEngine.Fail(MDEngine.errArgument, "Invalid tag index " + idx);
			E(p).SetObj(o => { if (idx < o.Tags.Count) o.Tags[idx] = v ?? ""; }, ChangeType.Changed);
		}

		/*
		 * Actions, links and layout
		 */

		public static void DoAction(TMetaDraw* p, int act) { E(p).DoAction((Actions)act); }
		public static void RotatePicture(TMetaDraw* p, short type) { E(p).RotatePicture((RotateType)type); }
		public static int ObjectsOverlappedBy(TMetaDraw* p, ObjHandle h, short opt) { return E(p).Overlapped((int)h, (OverlappedFlags)(ushort)opt); }
		public static int ArrangeObjects(TMetaDraw* p, int delta) { return E(p).Arrange(delta); }
		public static void CreateLink(TMetaDraw* p, ObjHandle src, ObjHandle dst, int type) { E(p).CreateLink((int)src, (int)dst, type); }
		public static ObjHandle GetLinkObject(TMetaDraw* p, int idx) { return (ObjHandle)E(p).LinkObject(idx); }
		public static void SetLinkObject(TMetaDraw* p, int idx, ObjHandle h) { E(p).SetLinkObject(idx, (int)h); }
		public static ObjHandle GetLinkLabel(TMetaDraw* p) { return (ObjHandle)E(p).LinkObject((int)LinkIndex.Label); }
		public static void SetLinkLabel(TMetaDraw* p, ObjHandle h) { E(p).SetLinkObject((int)LinkIndex.Label, (int)h); }
		public static int GetObjLinkCount(TMetaDraw* p) { return E(p).CurLinks().Count; }

		public static int GetObjLink(TMetaDraw* p, short idx)
		{
			System.Collections.Generic.List<MDObj> l = E(p).CurLinks();
			if (idx < 0 || idx >= l.Count) MDEngine.Fail(MDEngine.errArgument, "Invalid link index " + idx);
			return l[idx].Handle;
		}

		/*
		 * Undo and redo
		 */

		public static int GetUndoLevels(TMetaDraw* p) { return E(p).UndoLevels; }
		public static void SetUndoLevels(TMetaDraw* p, short v) { E(p).UndoLevels = v; }
		public static int GetUndoGrouping(TMetaDraw* p) { return E(p).Grouping; }
		public static void SetUndoGrouping(TMetaDraw* p, int v) { E(p).Grouping = v; }
		public static int GetUndoAvailable(TMetaDraw* p) { return E(p).UndoCount; }
		public static void SetUndoAvailable(TMetaDraw* p, short v) { E(p).UndoCount = v; }
		public static int GetRedoAvailable(TMetaDraw* p) { return E(p).RedoCount; }
		public static void SetRedoAvailable(TMetaDraw* p, short v) { E(p).RedoCount = v; }
		public static int Undo(TMetaDraw* p, short n) { return E(p).Undo(n, false); }
		public static int Redo(TMetaDraw* p, short n) { return E(p).Undo(n, true); }

		/*
		 * Pictures and the clipboard
		 */

		public static TMContainer* GetPicture(TMetaDraw* p) { return ((CMDrawWrapper*)p)->PictMain; }

		public static int CountObjects(TMContainer* p, int start, int recurse)
		{
			return p == null ? 0 : CountObjects(p->m_Obj.m_uId, start, recurse);
		}

		public static int CountObjects(uint id, int start, int recurse)
		{
			MDObj o = MDEngine.Lookup(id);
			if (o == null) return 0;
			if (recurse == 0) return Math.Max(0, o.Items.Count - start);
			int n = 0;
			foreach (MDObj c in o.All()) n++;
			return Math.Max(0, n - start);
		}
	}
}
