// Stand-in for the native MetaDraw engine's entry points (Module1.*), which MetaDraw.cs
// calls by the short names the original C++/CLI assembly gave them. Each hands on to the
// engine behind the pointer (MDEngine); their names and signatures are the callers'.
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

		public static string pf(char* s)
		{
			return s == null ? null : new string(s);
		}

		// A string allocated for the caller: converted, then freed.
		public static string pg(char* s)
		{
			string r = pf(s);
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

		public static Color pi(uint c)
		{
			return Color.FromArgb((int)(c & 0xFF), (int)((c >> 8) & 0xFF), (int)((c >> 16) & 0xFF));
		}

		public static uint pj(Color c)
		{
			return (uint)(c.R | (c.G << 8) | (c.B << 16));
		}

		public static int pp(CMDrawWrapper* p, float v)
		{
			return (int)Math.Round(v * MDEngine.UnitTwips(p->ScaleUnits));
		}

		public static int pr(CMDrawWrapper* p, float v)
		{
			return (int)Math.Round(v * MDEngine.UnitTwips(p->ScaleUnits));
		}

		public static float pq(CMDrawWrapper* p, int v)
		{
			return (float)(v / MDEngine.UnitTwips(p->ScaleUnits));
		}

		public static float ps(CMDrawWrapper* p, int v)
		{
			return (float)(v / MDEngine.UnitTwips(p->ScaleUnits));
		}

		/*
		 * Window, host and life cycle
		 */

		public static void rf(CMDrawWrapper* p, int hWnd) { E(p).Attach(hWnd); }
		public static void rg(CMDrawWrapper* p, Control ctl) { E(p).Host(ctl); }
		public static void rh(CMDrawWrapper* p) { AboutBox.Show(E(p).m_pCtl as MetaDraw); }
		public static void acq(TMetaDraw* p) { E(p).Detach(); }
		public static void acs(TMetaDraw* p) { if (E(p).m_pCtl != null) E(p).Invalidate(); }
		public static void acu(TMetaDraw* p) { E(p).ApplyAutoScale(); }

		public static void wm(TMetaDraw* p)
		{
			((CMDrawWrapper*)p)->Initialized = 1;
			E(p).ApplyAutoScale();
		}

		public static bool qw(CMDrawWrapper* p, int msg, ushort hitTest) { return E(p).SetCursorMessage(msg, hitTest); }
		public static bool qu(CMDrawWrapper* p, int msg, ushort lo, ushort hi) { return false; }
		public static bool qv(CMDrawWrapper* p, int msg, uint wParam) { return false; }
		public static void acf(TMetaDraw* p, uint key, uint repeat, uint mods) { E(p).KeyDown((Keys)key | (Keys)mods); }
		public static void ace(TMetaDraw* p, uint key, uint repeat, uint mods) { }
		public static void acd(TMetaDraw* p, uint ch, uint repeat, uint mods) { E(p).KeyPress((char)ch); }

		/*
		 * Display settings, frame, view and zoom
		 */

		public static void aav(TMetaDraw* p, int redraw)
		{
			((CMDrawWrapper*)p)->NoRedraw = redraw != 0 ? 0 : 1;
			E(p).Invalidate();
		}

		public static void abx(TMetaDraw* p, int what, int arg) { E(p).UpdateScrollBars(); E(p).Invalidate(); }
		public static void yc(TMetaDraw* p)
		{
			if (E(p).m_pCtl == null || ((CMDrawWrapper*)p)->NoRedraw != 0) return;
			E(p).m_pCtl.Invalidate(true);
			E(p).m_pCtl.Update();
		}
		public static void aaw(TMetaDraw* p, int on) { ((CMDrawWrapper*)p)->DetectHotSpots = on; }
		public static void aba(TMetaDraw* p, int ptr) { ((CMDrawWrapper*)p)->MousePointer = (MousePointer)ptr; E(p).UpdateCursor(); }
		public static void abp(TMetaDraw* p, int mode) { ((CMDrawWrapper*)p)->EditMode = mode; E(p).CancelEdit(); }

		public static void aaz(TMetaDraw* p, int mode)
		{
			((CMDrawWrapper*)p)->AutoScale = (AutoScaleMode)mode;
			E(p).ApplyAutoScale();
		}

		public static float aay(TMetaDraw* p) { return E(p).Zoom; }
		public static void aax(TMetaDraw* p, float z) { E(p).Zoom = z; }
		public static int abk(TMetaDraw* p) { return E(p).m_iPicLeft; }
		public static int abj(TMetaDraw* p) { return E(p).m_iPicTop; }
		public static int abi(TMetaDraw* p) { return E(p).m_iPicWidth; }
		public static int abh(TMetaDraw* p) { return E(p).m_iPicHeight; }
		public static void aby(TMetaDraw* p, int v, int idx) { E(p).SetFrame(v, idx); }
		public static int abo(TMetaDraw* p) { return E(p).m_iXOfs; }
		public static int abn(TMetaDraw* p) { return E(p).m_iYOfs; }
		public static int abm(TMetaDraw* p) { return E(p).m_iXSize; }
		public static int abl(TMetaDraw* p) { return E(p).m_iYSize; }
		public static void aca(TMetaDraw* p, int v, int idx) { E(p).SetView(v, idx); }
		public static int abg(TMetaDraw* p) { return E(p).m_iOrigW; }
		public static int abf(TMetaDraw* p) { return E(p).m_iOrigH; }
		public static void abz(TMetaDraw* p, int v, int idx) { E(p).SetOrig(v, idx); }

		public static int abs(TMetaDraw* p, int idx, int v)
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

		public static void abe(TMetaDraw* p, uint c) { ((CMDrawWrapper*)p)->scrollColorBack = (int)c; E(p).Invalidate(); }
		public static void abd(TMetaDraw* p, uint c) { ((CMDrawWrapper*)p)->BorderColor = (int)c; E(p).Invalidate(); }
		public static int zl(TMetaDraw* p) { return E(p).m_iGradient; }
		public static void zk(TMetaDraw* p, int v) { E(p).m_iGradient = v; E(p).Invalidate(); }
		public static int zj(TMetaDraw* p) { return E(p).m_iBackAlign; }
		public static void zi(TMetaDraw* p, int v) { E(p).m_iBackAlign = v; E(p).Invalidate(); }
		public static float abc(TMetaDraw* p) { return E(p).m_fMarker; }
		public static void abb(TMetaDraw* p, float v) { E(p).m_fMarker = v; E(p).Invalidate(); }
		// No GDI metafile DCs or palettes under System.Drawing: MetaDC and Hpal are taken and left unused.
		public static void aat(TMetaDraw* p, int dc) { }
		public static void aar(TMetaDraw* p, int hpal) { }

		public static void wv(TMetaDraw* p, IntPtr hdc)
		{
			using (Graphics g = Graphics.FromHdc(hdc)) E(p).Export(g);
		}

		// Where pointers have 64 bits, an int holds only part of a device context's handle, and
		// libgdiplus would abort the process on it.
		public static void wv(TMetaDraw* p, int hdc)
		{
			if (IntPtr.Size == 8) MDEngine.Fail(MDEngine.errArgument, "A 32-bit device context handle cannot reach a device context on this platform; ExportDC(Graphics) can");
			wv(p, new IntPtr(hdc));
		}

		/*
		 * Attributes of the current object(s)
		 */

		public static int su(TMetaDraw* p) { return E(p).CurAttr.DrawMode; }
		public static int sv(TMetaDraw* p) { return E(p).CurAttr.BackStyle; }
		public static uint sw(TMetaDraw* p) { return E(p).CurAttr.BackColor; }
		public static int sx(TMetaDraw* p) { return E(p).CurAttr.LineStyle; }
		public static float sy(TMetaDraw* p) { return E(p).CurAttr.LineWidth; }
		public static uint ta(TMetaDraw* p) { return E(p).CurAttr.LineColor; }
		public static int tb(TMetaDraw* p) { return E(p).CurAttr.FillStyle; }
		public static uint tc(TMetaDraw* p) { return E(p).CurAttr.FillColor; }
		public static float td(TMetaDraw* p) { return E(p).CurAttr.FontOrient; }
		public static int te(TMetaDraw* p) { return E(p).CurAttr.Bold; }
		public static int tf(TMetaDraw* p) { return E(p).CurAttr.Italic; }
		public static int tg(TMetaDraw* p) { return E(p).CurAttr.Strike; }
		public static int th(TMetaDraw* p) { return E(p).CurAttr.Under; }
		public static float ti(TMetaDraw* p) { return E(p).CurAttr.FontSize; }
		public static float tj(TMetaDraw* p) { return E(p).CurAttr.FontWidth; }
		public static char* tk(TMetaDraw* p) { return E(p).Ret(E(p).CurAttr.FontName); }
		public static int tl(TMetaDraw* p) { return E(p).CurAttr.CharSet; }
		public static uint tm(TMetaDraw* p) { return E(p).CurAttr.TextColor; }
		public static int tn(TMetaDraw* p) { return E(p).CurAttr.HAlign; }
		public static int to(TMetaDraw* p) { return E(p).CurAttr.VAlign; }
		public static int tp(TMetaDraw* p) { return E(p).CurAttr.TextStyle; }
		public static float tq(TMetaDraw* p) { return E(p).CurAttr.Rotation; }
		public static int tr(TMetaDraw* p) { return E(p).CurAttr.Shadow; }
		public static uint ts(TMetaDraw* p) { return E(p).CurAttr.ShadowColor; }
		public static int tt(TMetaDraw* p) { return E(p).CurAttr.ShadowX; }
		public static int tu(TMetaDraw* p) { return E(p).CurAttr.ShadowY; }
		public static int tv(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkStyle[MDEngine.EndIndex(idx)]; }
		public static float tw(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkWidth[MDEngine.EndIndex(idx)]; }
		public static float tx(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkLength[MDEngine.EndIndex(idx)]; }
		public static int ty(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkFlags[MDEngine.EndIndex(idx)]; }
		public static uint tz(TMetaDraw* p, int idx) { return E(p).CurAttr.LinkColor[MDEngine.EndIndex(idx)]; }

		public static void ua(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.DrawMode = (int)v); }
		public static void ub(TMetaDraw* p, short v) { E(p).SetAttr(a => a.BackStyle = v); }
		public static void uc(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.BackColor = v); }
		public static void ud(TMetaDraw* p, short v) { E(p).SetAttr(a => a.LineStyle = v); }
		public static void ue(TMetaDraw* p, float v) { E(p).SetAttr(a => a.LineWidth = v); }
		public static void uf(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.LineColor = v); }
		public static void ug(TMetaDraw* p, short v) { E(p).SetAttr(a => a.FillStyle = v); }
		public static void uh(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.FillColor = v); }
		public static void ui(TMetaDraw* p, float v) { E(p).SetAttr(a => a.FontOrient = v); }
		public static void uj(TMetaDraw* p, int v) { E(p).SetAttr(a => a.Bold = v); }
		public static void uk(TMetaDraw* p, int v) { E(p).SetAttr(a => a.Italic = v); }
		public static void ul(TMetaDraw* p, int v) { E(p).SetAttr(a => a.Strike = v); }
		public static void um(TMetaDraw* p, int v) { E(p).SetAttr(a => a.Under = v); }
		public static void un(TMetaDraw* p, float v) { E(p).SetAttr(a => a.FontSize = v); }
		public static void uo(TMetaDraw* p, float v) { E(p).SetAttr(a => a.FontWidth = v); }
		public static void up(TMetaDraw* p, string v) { E(p).SetAttr(a => a.FontName = v); }
		public static void uq(TMetaDraw* p, short v) { E(p).SetAttr(a => a.CharSet = v); }
		public static void ur(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.TextColor = v); }
		public static void us(TMetaDraw* p, short v) { E(p).SetAttr(a => a.HAlign = v); }
		public static void ut(TMetaDraw* p, short v) { E(p).SetAttr(a => a.VAlign = v); }
		public static void uu(TMetaDraw* p, short v) { E(p).SetAttr(a => a.TextStyle = v); }
		public static void uv(TMetaDraw* p, float v) { E(p).SetAttr(a => a.Rotation = v); }
		public static void uw(TMetaDraw* p, short v) { E(p).SetAttr(a => a.Shadow = v); }
		public static void ux(TMetaDraw* p, uint v) { E(p).SetAttr(a => a.ShadowColor = v); }
		public static void uy(TMetaDraw* p, int v) { E(p).SetAttr(a => a.ShadowX = v); }
		public static void uz(TMetaDraw* p, int v) { E(p).SetAttr(a => a.ShadowY = v); }
		public static void va(TMetaDraw* p, int idx, short v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkStyle[i] = v); }
		public static void vb(TMetaDraw* p, int idx, float v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkWidth[i] = v); }
		public static void vc(TMetaDraw* p, int idx, float v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkLength[i] = v); }
		public static void vd(TMetaDraw* p, int idx, short v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkFlags[i] = v); }
		public static void ve(TMetaDraw* p, int idx, uint v) { E(p).SetLinkAttr(idx, (a, i) => a.LinkColor[i] = v); }

		/*
		 * Objects, the current object and its members
		 */

		public static ObjHandle vf(TMetaDraw* p) { return (ObjHandle)E(p).m_iCurrent; }
		public static void abq(TMetaDraw* p, ObjHandle h) { E(p).SetCurrent((int)h); }
		public static int aao(TMetaDraw* p, ObjHandle h) { return E(p).Count((int)h); }
		public static int aan(TMetaDraw* p) { return E(p).Number; }
		public static void aam(TMetaDraw* p, int n) { E(p).Number = n; }
		public static void ya(TMetaDraw* p, int type, int flags) { E(p).AddObject(type); }
		public static void xz(TMetaDraw* p, ObjHandle h) { E(p).RemoveObject((int)h); }
		public static void yb(TMetaDraw* p) { E(p).Clear(); }
		public static void xt(TMetaDraw* p, int move) { E(p).Move((ObjMove)move); }
		public static int zz(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Type; }
		public static void zy(TMetaDraw* p, int type) { E(p).SetType(type); }
		public static int abu(TMetaDraw* p, int idx) { return E(p).GetState(idx); }
		public static void abr(TMetaDraw* p, int idx, int v) { E(p).SetState(idx, v); }
		public static int zx(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Status & MDObj.stHotSpot; }
		public static void zw(TMetaDraw* p, int v) { E(p).SetObj(o => o.Status = (o.Status & ~MDObj.stHotSpot) | (v & MDObj.stHotSpot), ChangeType.Changed); }
		public static int zv(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Status; }
		public static void zu(TMetaDraw* p, int v) { E(p).SetObj(o => o.Status = v, ChangeType.Changed); }
		public static int abt(TMetaDraw* p, int idx) { return E(p).Bound(idx); }
		public static int yz(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Resolution; }
		public static void yy(TMetaDraw* p, int v) { E(p).SetObj(o => o.Resolution = v, ChangeType.Changed); }
		public static char* aaq(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? null : E(p).Ret(o.Text); }
		public static void aap(TMetaDraw* p, string v) { E(p).SetObj(o => o.Text = v ?? "", ChangeType.Changed); }
		public static char* aal(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? null : E(p).Ret(o.URL); }
		public static void aak(TMetaDraw* p, string v) { E(p).SetObj(o => o.URL = v ?? "", ChangeType.Changed); }
		public static char* aaj(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? null : (char*)Marshal.StringToHGlobalUni(o.Tag); }
		public static void aai(TMetaDraw* p, string v) { E(p).SetObj(o => o.Tag = v ?? "", ChangeType.Changed); }
		public static int aaf(TMetaDraw* p) { MDObj o = E(p).Cur; return o == null ? 0 : o.Tags.Count; }

		public static void aae(TMetaDraw* p, short n)
		{
			E(p).SetObj(o =>
			{
				while (o.Tags.Count < n) o.Tags.Add("");
				if (o.Tags.Count > n) o.Tags.RemoveRange(Math.Max(0, (int)n), o.Tags.Count - Math.Max(0, (int)n));
			}, ChangeType.Changed);
		}

		public static char* aad(TMetaDraw* p, short idx)
		{
			MDObj o = E(p).Cur;
			if (o == null || idx < 0 || idx >= o.Tags.Count) return null;
			return E(p).Ret(o.Tags[idx]);
		}

		public static void aac(TMetaDraw* p, short idx, string v)
		{
			MDObj c = E(p).Cur;
			if (c == null || idx < 0 || idx >= c.Tags.Count) MDEngine.Fail(MDEngine.errArgument, "Invalid tag index " + idx);
			E(p).SetObj(o => { if (idx < o.Tags.Count) o.Tags[idx] = v ?? ""; }, ChangeType.Changed);
		}

		/*
		 * Actions, links and layout
		 */

		public static void zt(TMetaDraw* p, int act) { E(p).DoAction((Actions)act); }
		public static void xq(TMetaDraw* p, short type) { E(p).RotatePicture((RotateType)type); }
		public static int xi(TMetaDraw* p, ObjHandle h, short opt) { return E(p).Overlapped((int)h, (OverlappedFlags)(ushort)opt); }
		public static int xh(TMetaDraw* p, int delta) { return E(p).Arrange(delta); }
		public static void xs(TMetaDraw* p, ObjHandle src, ObjHandle dst, int type) { E(p).CreateLink((int)src, (int)dst, type); }
		public static ObjHandle zs(TMetaDraw* p, int idx) { return (ObjHandle)E(p).LinkObject(idx); }
		public static void zr(TMetaDraw* p, int idx, ObjHandle h) { E(p).SetLinkObject(idx, (int)h); }
		public static ObjHandle zo(TMetaDraw* p) { return (ObjHandle)E(p).LinkObject((int)LinkIndex.Label); }
		public static void zn(TMetaDraw* p, ObjHandle h) { E(p).SetLinkObject((int)LinkIndex.Label, (int)h); }
		public static int zp(TMetaDraw* p) { return E(p).CurLinks().Count; }

		public static int zq(TMetaDraw* p, short idx)
		{
			System.Collections.Generic.List<MDObj> l = E(p).CurLinks();
			if (idx < 0 || idx >= l.Count) MDEngine.Fail(MDEngine.errArgument, "Invalid link index " + idx);
			return l[idx].Handle;
		}

		/*
		 * Undo and redo
		 */

		public static int zh(TMetaDraw* p) { return E(p).UndoLevels; }
		public static void zg(TMetaDraw* p, short v) { E(p).UndoLevels = v; }
		public static int zf(TMetaDraw* p) { return E(p).Grouping; }
		public static void ze(TMetaDraw* p, int v) { E(p).Grouping = v; }
		public static int zd(TMetaDraw* p) { return E(p).UndoCount; }
		public static void zc(TMetaDraw* p, short v) { E(p).UndoCount = v; }
		public static int zb(TMetaDraw* p) { return E(p).RedoCount; }
		public static void za(TMetaDraw* p, short v) { E(p).RedoCount = v; }
		public static int xm(TMetaDraw* p, short n) { return E(p).Undo(n, false); }
		public static int xl(TMetaDraw* p, short n) { return E(p).Undo(n, true); }

		/*
		 * Pictures and the clipboard
		 */

		public static TMContainer* yx(TMetaDraw* p) { return ((CMDrawWrapper*)p)->PictMain; }

		public static int yr(TMContainer* p, int start, int recurse)
		{
			return p == null ? 0 : yr(p->m_Obj.m_uId, start, recurse);
		}

		public static int yr(uint id, int start, int recurse)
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
