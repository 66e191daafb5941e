// Stand-in for the native MetaDraw engine (TMetaDraw and its object model), which the
// original assembly compiled from C++: a main container of objects and groups, each
// object with a type, a rectangle in logical units, points, attributes and status;
// the picture frame and its units, links, actions and undo. Painting is in MDPaint.cs,
// mouse and key input in MDInput.cs, picture formats in MDFormats.cs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WELRONEX.MetaDraw
{
	internal class MDAttr
	{
		public int DrawMode = 13;
		public int BackStyle;
		public uint BackColor = 0x808080;
		public int LineStyle;
		public float LineWidth = 1;
		public uint LineColor;
		public int FillStyle;
		public uint FillColor = 0xFFFFFF;
		public float FontOrient;
		public int Bold, Italic, Strike, Under;
		public float FontSize = 12;
		public float FontWidth;
		public string FontName = "Arial";
		public int CharSet;
		public uint TextColor;
		public int HAlign, VAlign, TextStyle;
		public float Rotation;
		public int Shadow;
		public uint ShadowColor = 0x808080;
		public int ShadowX = 4, ShadowY = 4;
		public int[] LinkStyle = new int[3];
		public float[] LinkWidth = { 8, 8, 8 };
		public float[] LinkLength = { 12, 12, 12 };
		public int[] LinkFlags = new int[3];
		public uint[] LinkColor = new uint[3];

		public MDAttr Clone()
		{
			MDAttr a = (MDAttr)MemberwiseClone();
			a.LinkStyle = (int[])LinkStyle.Clone();
			a.LinkWidth = (float[])LinkWidth.Clone();
			a.LinkLength = (float[])LinkLength.Clone();
			a.LinkFlags = (int[])LinkFlags.Clone();
			a.LinkColor = (uint[])LinkColor.Clone();
			return a;
		}
	}

	internal partial class MDObj
	{
		public const int stSelected = 0x10, stVisible = 0x20, stHotSpot = 0x040F;

		public int Handle;
		public int Type;
		public MDObj Parent;
		public int L, T, R, B;
		public List<Point> Pts = new List<Point>();
		public MDAttr A;
		public int Status = stVisible;
		public int Resolution;
		public string Text = "", URL = "", Tag = "";
		public List<string> Tags = new List<string>();
		public List<MDObj> Items = new List<MDObj>();
		public Image Picture;
		public int LinkSrc, LinkDst, LinkLabel, LinkType;

		public bool IsContainer { get { return Type == (int)ObjectTypes.Container; } }
		public bool IsLink { get { return Type == (int)ObjectTypes.Link || Type == (int)ObjectTypes.PolyLink; } }
		public Rectangle Rect { get { return Rectangle.FromLTRB(Math.Min(L, R), Math.Min(T, B), Math.Max(L, R), Math.Max(T, B)); } }
		public Point Centre { get { return new Point((L + R) / 2, (T + B) / 2); } }

		public MDObj Clone()
		{
			MDObj o = (MDObj)MemberwiseClone();
			o.Pts = new List<Point>(Pts);
			o.A = A == null ? null : A.Clone();
			o.Tags = new List<string>(Tags);
			o.Items = new List<MDObj>();
			foreach (MDObj c in Items)
			{
				MDObj n = c.Clone();
				n.Parent = o;
				o.Items.Add(n);
			}
			return o;
		}

		// Moves the object's rectangle to the one given, points and children with it.
		public void SetRect(int l, int t, int r, int b)
		{
			Rectangle o = Rect;
			Map(p => new Point(
				o.Width == 0 ? l + p.X - o.X : l + (int)Math.Round((double)(p.X - o.X) * (r - l) / o.Width),
				o.Height == 0 ? t + p.Y - o.Y : t + (int)Math.Round((double)(p.Y - o.Y) * (b - t) / o.Height)));
			bool fx = L > R, fy = T > B;
			L = fx ? r : l; R = fx ? l : r; T = fy ? b : t; B = fy ? t : b;
		}

		public void Offset(int dx, int dy)
		{
			Map(p => new Point(p.X + dx, p.Y + dy));
			L += dx; R += dx; T += dy; B += dy;
		}

		// Applies a point transform to the points and children; the caller sets the rectangle.
		public void Map(Func<Point, Point> f)
		{
			for (int i = 0; i < Pts.Count; i++) Pts[i] = f(Pts[i]);
			foreach (MDObj c in Items) c.Transform(f);
		}

		// Applies a point transform to the whole object, its rectangle's corners too.
		public void Transform(Func<Point, Point> f)
		{
			Point a = f(new Point(L, T)), b = f(new Point(R, B));
			Map(f);
			L = a.X; T = a.Y; R = b.X; B = b.Y;
		}

		public void FitPoints()
		{
			Rectangle r = Bounds(Pts);
			L = r.Left; T = r.Top; R = r.Right; B = r.Bottom;
		}

		public static Rectangle Bounds(List<Point> pts)
		{
			int l = int.MaxValue, t = int.MaxValue, r = int.MinValue, b = int.MinValue;
			foreach (Point p in pts) { l = Math.Min(l, p.X); t = Math.Min(t, p.Y); r = Math.Max(r, p.X); b = Math.Max(b, p.Y); }
			return Rectangle.FromLTRB(l, t, r, b);
		}

		public void Fit()
		{
			if (Items.Count == 0) return;
			Rectangle r = Items[0].Rect;
			foreach (MDObj c in Items) r = Rectangle.Union(r, c.Rect);
			L = r.Left; T = r.Top; R = r.Right; B = r.Bottom;
		}

		public IEnumerable<MDObj> All()
		{
			foreach (MDObj c in Items)
			{
				yield return c;
				foreach (MDObj d in c.All()) yield return d;
			}
		}
	}

	internal unsafe partial class MDEngine
	{
		public const int TwipsPerPixel = 15;
		public const int errHandle = 0x0101, errArgument = 0x0102, errFile = 0x0103, errFormat = 0x0104;

		// every object or container handed out by pointer, by id
		private static readonly Dictionary<uint, MDObj> s_Ids = new Dictionary<uint, MDObj>();
		private static uint s_uNextId = 1;
		internal static readonly Dictionary<int, MDEngine> s_Windows = new Dictionary<int, MDEngine>();

		public CMDrawWrapper* m_pW;
		public Control m_pCtl;
		public IEventSink m_pSink;
		public MDObj m_pMain, m_pOpen, m_pImage;
		public MDAttr m_aDefault = new MDAttr();
		public int m_iCurrent;
		public int m_iNextHandle = (int)ObjHandle.Valid + 1;
		public int m_iPicLeft, m_iPicTop, m_iPicWidth = 1000, m_iPicHeight = 1000;
		public int m_iXOfs, m_iYOfs, m_iXSize = 5760, m_iYSize = 5760, m_iOrigW = 5760, m_iOrigH = 5760;
		public float m_fMarker = 6;
		public int m_iGradient, m_iBackAlign;
		public Image m_pBack, m_pPattern;
		public Cursor m_pCursor;
		private IntPtr m_pRet;
		private readonly List<MDObj> m_lUndo = new List<MDObj>(), m_lRedo = new List<MDObj>();
		public int m_iUndoLevels, m_iGrouping;
		private bool m_bGroupRecorded;

		public MDEngine(CMDrawWrapper* p)
		{
			m_pW = p;
			m_pMain = new MDObj { Type = (int)ObjectTypes.Container };
			m_pOpen = m_pMain;
			m_pImage = new MDObj { Type = (int)ObjectTypes.Container, Owner = this };
			m_pMain.Owner = this;
			m_iCurrent = (int)ObjHandle.CurrAttr;
			p->Repaint = RepaintType.Buffered;
			p->ScaleUnits = ScaleUnits.Twips;
			p->WarnUnsupportedOS = 1;
			p->PictureType = PictureType.MetaDraw;
			p->PictureOptions = PictureFlags.InvertDXF;
			p->PicBackColor = (int)Module1.ToColorRef(SystemColors.Window);
			p->BorderColor = (int)Module1.ToColorRef(SystemColors.ActiveBorder);
			p->HitSensitivity = 3;
			p->Allow = EditFlags.All;
			p->EventMask = EventMasks.All;
			p->ScrollMode = ScrollType.RightMiddle;
			p->ScrollBars = ScrollBarStyle.Auto95;
			p->ScrollCheck = 1;
			p->GridWidth = 20;
			p->GridHeight = 20;
			p->ScaleFactor = 1;
			p->PictMain = (TMContainer*)Alloc(m_pMain);
			p->PictImage = Register(m_pImage);
		}

		public static MDEngine From(TMetaDraw* p)
		{
			return (MDEngine)GCHandle.FromIntPtr(p->m_hEngine).Target;
		}

		public void Free()
		{
			Host(null);
			Detach();
			FreeObject((TMObject*)m_pW->PictMain);
			lock (s_Ids) s_Ids.Remove(m_pW->PictImage);
			Module1.FreeString(ref m_pW->HSTargetFrame);
			Module1.FreeString(ref m_pW->HSHostName);
			if (m_pRet != IntPtr.Zero) Marshal.FreeHGlobal(m_pRet);
		}

		// MDPicture frees its copies from the finalizer thread: the table is locked.
		public static uint Register(MDObj o)
		{
			lock (s_Ids)
			{
				uint id = s_uNextId++;
				s_Ids[id] = o;
				return id;
			}
		}

		public static TMObject* Alloc(MDObj o)
		{
			TMObject* p = (TMObject*)Marshal.AllocHGlobal(sizeof(TMObject));
			p->m_uId = Register(o);
			return p;
		}

		public static MDObj Lookup(uint id)
		{
			MDObj o;
			lock (s_Ids) return s_Ids.TryGetValue(id, out o) ? o : null;
		}

		public static void FreeObject(TMObject* p)
		{
			if (p == null) return;
			lock (s_Ids) s_Ids.Remove(p->m_uId);
			Marshal.FreeHGlobal(new IntPtr(p));
		}

		// A string for the caller: valid until the next one.
		public char* ReturnString(string s)
		{
			if (m_pRet != IntPtr.Zero) Marshal.FreeHGlobal(m_pRet);
			m_pRet = Marshal.StringToHGlobalUni(s ?? "");
			return (char*)m_pRet;
		}

		public static void Fail(int code, string msg)
		{
			throw new CMetaDrawException(code, msg);
		}

		/*
		 * Host, events and repainting
		 */

		public void Attach(int hWnd)
		{
			m_pW->hWnd = hWnd;
			s_Windows[hWnd] = this;
		}

		public void Detach()
		{
			if (m_pW->hWnd != 0) s_Windows.Remove(m_pW->hWnd);
			m_pW->hWnd = 0;
		}

		public bool Allowed(EventMasks m)
		{
			return m_pSink != null && (m_pW->EventMask & m) != 0;
		}

		public void Changed(ChangeType t)
		{
			m_pW->PictureChanged = 1;
			if (Allowed(ChangeMask(t))) m_pSink._Change(t);
			Invalidate();
		}

		private static EventMasks ChangeMask(ChangeType t)
		{
			switch (t)
			{
				case ChangeType.Selection: return EventMasks.Select;
				case ChangeType.Added: return EventMasks.ObjectAdded;
				case ChangeType.Moved: return EventMasks.ObjectMoved;
				case ChangeType.Resized: return EventMasks.ObjectResized;
				case ChangeType.Open: return EventMasks.ObjectOpen;
				case ChangeType.Changed: return EventMasks.ObjectChanged;
				case ChangeType.Deleted: return EventMasks.ObjectDeleted;
				case ChangeType.Grouped: return EventMasks.ObjectGrouped;
				case ChangeType.Ungrouped: return EventMasks.ObjectUngrouped;
				case ChangeType.Rotated: return EventMasks.ObjectRotated;
				case ChangeType.Completed: return EventMasks.ObjectCompleted;
				case ChangeType.Edited: return EventMasks.ObjectEdited;
				case ChangeType.Canceled: return EventMasks.ObjectCancel;
			}
			return EventMasks.None;
		}

		public void Invalidate()
		{
			if (m_pCtl != null && m_pW->NoRedraw == 0) m_pCtl.Invalidate();
		}

		/*
		 * Picture frame, units and coordinates
		 */

		public static double UnitTwips(ScaleUnits u)
		{
			switch (u)
			{
				case ScaleUnits.Pixels: return TwipsPerPixel;
				case ScaleUnits.Points: return 20;
				case ScaleUnits.Inches: return 1440;
				case ScaleUnits.Millimeters: return 1440 / 25.4;
				case ScaleUnits.Centimeters: return 1440 / 2.54;
			}
			return 1;
		}

		public Size ClientPixels
		{
			get { return m_pCtl == null ? Size.Empty : m_pCtl.ClientSize; }
		}

		public int ToLogicX(double px)
		{
			return m_iPicLeft + (int)Math.Round((px * TwipsPerPixel - m_iXOfs) * m_iPicWidth / m_iXSize);
		}

		public int ToLogicY(double px)
		{
			return m_iPicTop + (int)Math.Round((px * TwipsPerPixel - m_iYOfs) * m_iPicHeight / m_iYSize);
		}

		public float ToClientX(double lx)
		{
			return (float)(((lx - m_iPicLeft) * m_iXSize / m_iPicWidth + m_iXOfs) / TwipsPerPixel);
		}

		public float ToClientY(double ly)
		{
			return (float)(((ly - m_iPicTop) * m_iYSize / m_iPicHeight + m_iYOfs) / TwipsPerPixel);
		}

		public void SetFrame(int value, int idx)
		{
			if ((idx == 2 || idx == 3) && value == 0) Fail(errArgument, "The picture frame needs a size");
			switch (idx)
			{
				case 0: m_iPicLeft = value; break;
				case 1: m_iPicTop = value; break;
				case 2: m_iPicWidth = value; break;
				case 3: m_iPicHeight = value; break;
				default: Fail(errArgument, "Invalid frame index"); break;
			}
			Invalidate();
		}

		public void SetView(int value, int idx)
		{
			switch (idx)
			{
				case 0: m_iXOfs = value; break;
				case 1: m_iYOfs = value; break;
				case 2: if (value > 0) m_iXSize = value; break;
				case 3: if (value > 0) m_iYSize = value; break;
				default: Fail(errArgument, "Invalid view index"); break;
			}
			UpdateScrollBars();
			Invalidate();
		}

		public void SetOrig(int value, int idx)
		{
			if (value <= 0) return;
			if (idx == 0) m_iOrigW = value;
			else m_iOrigH = value;
			ApplyAutoScale();
		}

		public float Zoom
		{
			get { return (float)m_iXSize / m_iOrigW; }
			set
			{
				if (value <= 0) return;
				Size c = ClientPixels;
				double cx = c.Width * TwipsPerPixel / 2.0, cy = c.Height * TwipsPerPixel / 2.0;
				int w = (int)Math.Round(m_iOrigW * value), h = (int)Math.Round(m_iOrigH * value);
				if (m_pW->ZCenter != 0)
				{
					m_iXOfs = (int)Math.Round(cx - (cx - m_iXOfs) * w / m_iXSize);
					m_iYOfs = (int)Math.Round(cy - (cy - m_iYOfs) * h / m_iYSize);
				}
				m_iXSize = w;
				m_iYSize = h;
				UpdateScrollBars();
				Invalidate();
			}
		}

		public void ApplyAutoScale()
		{
			Size c = ClientPixels;
			switch (m_pW->AutoScale)
			{
				case AutoScaleMode.Resize:
					if (m_pCtl != null) m_pCtl.ClientSize = new Size((m_iXSize + m_iXOfs) / TwipsPerPixel, (m_iYSize + m_iYOfs) / TwipsPerPixel);
					break;
				case AutoScaleMode.FitToWindow:
					if (c.Width > 0 && c.Height > 0)
					{
						m_iXOfs = m_iYOfs = 0;
						m_iXSize = c.Width * TwipsPerPixel;
						m_iYSize = c.Height * TwipsPerPixel;
					}
					break;
				case AutoScaleMode.Original:
					m_iXSize = m_iOrigW;
					m_iYSize = m_iOrigH;
					break;
			}
			UpdateScrollBars();
			Invalidate();
		}

		/*
		 * Objects and the current object
		 */

		public MDObj Find(int handle)
		{
			if (handle == 0) return null;
			if (m_pMain.Handle == handle) return m_pMain;
			foreach (MDObj o in m_pMain.All()) if (o.Handle == handle) return o;
			return null;
		}

		public MDObj Need(int handle)
		{
			MDObj o = Find(handle);
			if (o == null) Fail(errHandle, "Invalid object handle " + handle);
			return o;
		}

		public List<MDObj> Selected()
		{
			List<MDObj> l = new List<MDObj>();
			foreach (MDObj o in m_pMain.All()) if ((o.Status & MDObj.stSelected) != 0) l.Add(o);
			return l;
		}

		// The objects a handle names: one object, the selection, or a container.
		public List<MDObj> Targets(int handle)
		{
			switch ((ObjHandle)handle)
			{
				case ObjHandle.Selected:
				case ObjHandle.SelAttr: return Selected();
				case ObjHandle.Container: return new List<MDObj> { m_pOpen };
				case ObjHandle.MainContainer: return new List<MDObj> { m_pMain };
				case ObjHandle.Image: return new List<MDObj> { m_pImage };
				case ObjHandle.Null:
				case ObjHandle.CurrAttr: return new List<MDObj>();
			}
			MDObj o = Find(handle);
			return o == null ? new List<MDObj>() : new List<MDObj> { o };
		}

		public MDObj Cur
		{
			get
			{
				List<MDObj> l = Targets(m_iCurrent);
				return l.Count > 0 ? l[0] : null;
			}
		}

		public MDAttr CurAttr
		{
			get
			{
				MDObj o = Cur;
				return o == null || o.A == null ? m_aDefault : o.A;
			}
		}

		// Sets an attribute on the current object(s), or on the defaults for new objects.
		public void SetAttr(Action<MDAttr> set)
		{
			if (m_iCurrent == (int)ObjHandle.CurrAttr)
			{
				set(m_aDefault);
				return;
			}
			List<MDObj> l = Targets(m_iCurrent);
			if (l.Count == 0) return;
			Record();
			foreach (MDObj o in l)
			{
				if (o.A == null) o.A = m_aDefault.Clone();
				set(o.A);
				foreach (MDObj c in o.All()) if (c.A != null) set(c.A);
			}
			Changed(ChangeType.Changed);
		}

		public void SetObj(Action<MDObj> set, ChangeType t)
		{
			List<MDObj> l = Targets(m_iCurrent);
			if (l.Count == 0) return;
			Record();
			foreach (MDObj o in l) set(o);
			Changed(t);
		}

		public void SetCurrent(int handle)
		{
			if (handle >= (int)ObjHandle.Valid) Need(handle);
			m_iCurrent = handle;
		}

		public MDObj NewObject(int type, MDAttr a)
		{
			MDObj o = new MDObj { Type = type, Handle = m_iNextHandle++, A = a.Clone() };
			int l = m_iPicLeft + m_iPicWidth / 4, t = m_iPicTop + m_iPicHeight / 4;
			o.L = l; o.T = t; o.R = l + m_iPicWidth / 2; o.B = t + m_iPicHeight / 2;
			o.Pts = Shape(type, o.Rect);
			return o;
		}

		// The points a type takes from its rectangle: corners, or a shape inscribed in it.
		public static List<Point> Shape(int type, Rectangle r)
		{
			List<Point> l = new List<Point>();
			int n = 0;
			double start = -Math.PI / 2;
			switch ((ObjectTypes)type)
			{
				case ObjectTypes.Polyline:
				case ObjectTypes.Polygon:
				case ObjectTypes.PolyPolygon:
					l.AddRange(new[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) });
					break;
				case ObjectTypes.Bezier:
					l.AddRange(new[] { new Point(r.Left, r.Bottom), new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom) });
					break;
				case ObjectTypes.Arc:
				case ObjectTypes.Pie:
				case ObjectTypes.Chord:
					l.Add(new Point(r.Right, r.Top + r.Height / 2));
					l.Add(new Point(r.Left + r.Width / 2, r.Top));
					break;
				case ObjectTypes.Triangle: n = 3; break;
				case ObjectTypes.Diamond: n = 4; break;
				case ObjectTypes.Pentagon: n = 5; break;
				case ObjectTypes.Star: n = 10; break;
				case ObjectTypes.Hexagon: n = 6; start = 0; break;
				case ObjectTypes.Octagon: n = 8; start = Math.PI / 8; break;
			}
			for (int i = 0; i < n; i++)
			{
				double a = start + 2 * Math.PI * i / n, k = (type == (int)ObjectTypes.Star && i % 2 == 1) ? 0.4 : 1;
				l.Add(new Point(r.Left + (int)Math.Round(r.Width * (1 + k * Math.Cos(a)) / 2), r.Top + (int)Math.Round(r.Height * (1 + k * Math.Sin(a)) / 2)));
			}
			return l;
		}

		public MDObj Add(MDObj o, MDObj cont)
		{
			o.Parent = cont;
			cont.Items.Add(o);
			m_iCurrent = o.Handle;
			return o;
		}

		public void AddObject(int type)
		{
			if (!Enum.IsDefined(typeof(ObjectTypes), type)) Fail(errArgument, "Invalid object type " + type);
			Record();
			Add(NewObject(type, m_aDefault), m_pOpen);
			Changed(ChangeType.Added);
		}

		public void Remove(MDObj o)
		{
			if (o == m_pMain || o.Parent == null) return;
			if (m_pOpen == o || IsInside(m_pOpen, o)) m_pOpen = o.Parent;
			o.Parent.Items.Remove(o);
			if (m_iCurrent == o.Handle) m_iCurrent = (int)ObjHandle.CurrAttr;
		}

		private static bool IsInside(MDObj o, MDObj cont)
		{
			for (MDObj p = o.Parent; p != null; p = p.Parent) if (p == cont) return true;
			return false;
		}

		public void RemoveObject(int handle)
		{
			List<MDObj> l = handle == (int)ObjHandle.Selected ? Selected() : new List<MDObj> { Need(handle) };
			if (l.Count == 0) return;
			Record();
			foreach (MDObj o in l) Remove(o);
			Changed(ChangeType.Deleted);
		}

		public void Clear()
		{
			Record();
			m_pMain.Items.Clear();
			m_pOpen = m_pMain;
			m_iCurrent = (int)ObjHandle.CurrAttr;
			Changed(ChangeType.Deleted);
		}

		public int Count(int handle)
		{
			if (handle == (int)ObjHandle.Selected) return Selected().Count;
			List<MDObj> l = Targets(handle);
			return l.Count > 0 ? l[0].Items.Count : 0;
		}

		public int Number
		{
			get
			{
				MDObj o = Cur;
				return o == null || o.Parent == null ? 0 : o.Parent.Items.IndexOf(o) + 1;
			}
			set
			{
				if (value < 1 || value > m_pOpen.Items.Count) Fail(errArgument, "Invalid object number " + value);
				m_iCurrent = m_pOpen.Items[value - 1].Handle;
			}
		}

		public void Move(ObjMove move)
		{
			MDObj o = Cur, r = null;
			List<MDObj> sibs = o != null && o.Parent != null ? o.Parent.Items : m_pOpen.Items;
			List<MDObj> sel = Selected();
			int i = o == null ? -1 : sibs.IndexOf(o), s = o == null ? -1 : sel.IndexOf(o);
			switch (move)
			{
				case ObjMove.Next: r = i >= 0 && i + 1 < sibs.Count ? sibs[i + 1] : null; break;
				case ObjMove.Prev: r = i > 0 ? sibs[i - 1] : null; break;
				case ObjMove.First: r = m_pOpen.Items.Count > 0 ? m_pOpen.Items[0] : null; break;
				case ObjMove.Last: r = m_pOpen.Items.Count > 0 ? m_pOpen.Items[m_pOpen.Items.Count - 1] : null; break;
				case ObjMove.Parent: r = o == null ? null : o.Parent; break;
				case ObjMove.FirstChild: r = o != null && o.Items.Count > 0 ? o.Items[0] : null; break;
				case ObjMove.LastChild: r = o != null && o.Items.Count > 0 ? o.Items[o.Items.Count - 1] : null; break;
				case ObjMove.NextSelected: r = s >= 0 && s + 1 < sel.Count ? sel[s + 1] : null; break;
				case ObjMove.PrevSelected: r = s > 0 ? sel[s - 1] : null; break;
				case ObjMove.FirstSelected: r = sel.Count > 0 ? sel[0] : null; break;
				case ObjMove.LastSelected: r = sel.Count > 0 ? sel[sel.Count - 1] : null; break;
				case ObjMove.OpenContainer: r = m_pOpen; break;
				case ObjMove.MainContainer: r = m_pMain; break;
				case ObjMove.FirstInCont: r = sibs.Count > 0 ? sibs[0] : null; break;
				case ObjMove.LastInCont: r = sibs.Count > 0 ? sibs[sibs.Count - 1] : null; break;
				case ObjMove.OpenObject:
					if (o != null && o.IsContainer) Open(o);
					return;
				default: Fail(errArgument, "Invalid move " + (int)move); break;
			}
			if (r == m_pMain) m_iCurrent = (int)ObjHandle.MainContainer;
			else if (r != null) m_iCurrent = r.Handle;
			else m_iCurrent = (int)ObjHandle.Null;
		}

		public void Open(MDObj o)
		{
			m_pOpen = o.IsContainer ? o : m_pMain;
			Changed(ChangeType.Open);
		}

		public void Select(MDObj o, bool on)
		{
			if (on) o.Status |= MDObj.stSelected;
			else o.Status &= ~MDObj.stSelected;
		}

		public void Deselect()
		{
			foreach (MDObj o in m_pMain.All()) Select(o, false);
		}

		public int GetState(int idx)
		{
			MDObj o = Cur;
			if (o == null) return 0;
			switch (idx)
			{
				case 0: return (o.Status & MDObj.stVisible) != 0 ? 1 : 0;
				case 1: return (o.Status & MDObj.stSelected) != 0 ? 1 : 0;
				case 2: return o == m_pOpen ? 1 : 0;
			}
			return 0;
		}

		public void SetState(int idx, int value)
		{
			if (idx == 2)
			{
				MDObj o = Cur;
				if (o != null) Open(value != 0 ? o : (o.Parent ?? m_pMain));
				return;
			}
			int bit = idx == 0 ? MDObj.stVisible : MDObj.stSelected;
			SetObj(o => o.Status = value != 0 ? o.Status | bit : o.Status & ~bit, idx == 0 ? ChangeType.Changed : ChangeType.Selection);
		}

		public int Bound(int idx)
		{
			MDObj o = Cur;
			if (o == null) return 0;
			Rectangle r = o.Rect;
			switch (idx)
			{
				case 0: return r.Left;
				case 1: return r.Top;
				case 2: return r.Right;
				case 3: return r.Bottom;
			}
			return 0;
		}

		public void SetType(int type)
		{
			if (!Enum.IsDefined(typeof(ObjectTypes), type)) Fail(errArgument, "Invalid object type " + type);
			SetObj(o =>
			{
				o.Type = type;
				if (o.Pts.Count == 0 || type >= (int)ObjectTypes.Triangle) o.Pts = Shape(type, o.Rect);
			}, ChangeType.Changed);
		}

		/*
		 * Actions and layout
		 */

		private List<MDObj> ActionTargets()
		{
			List<MDObj> l = Selected();
			if (l.Count == 0 && Cur != null && Cur != m_pMain) l.Add(Cur);
			return l;
		}

		public void DoAction(Actions act)
		{
			if (!Enum.IsDefined(typeof(Actions), act)) Fail(errArgument, "Invalid action " + (int)act);
			List<MDObj> l = ActionTargets();
			if (l.Count == 0 && act != Actions.ImageInsert && act != Actions.ImageCopy) return;
			Record();
			switch (act)
			{
				case Actions.Group: Group(l); return;
				case Actions.Ungroup: Ungroup(l); return;
				case Actions.SendBack:
				case Actions.MoveFront:
				case Actions.OneDown:
				case Actions.OneUp:
					foreach (MDObj o in act == Actions.SendBack || act == Actions.OneDown ? l : Reverse(l)) Order(o, act);
					Changed(ChangeType.Changed);
					return;
				case Actions.FlipHorz:
				case Actions.FlipVert:
					foreach (MDObj o in l) Flip(o, act == Actions.FlipHorz);
					Changed(ChangeType.Changed);
					return;
				case Actions.RotateLeft:
				case Actions.RotateRight:
					foreach (MDObj o in l) Rotate(o, o.Centre, act == Actions.RotateLeft);
					Changed(ChangeType.Rotated);
					return;
				case Actions.Duplicate:
					Deselect();
					foreach (MDObj o in l)
					{
						MDObj c = Renumber(o.Clone());
						c.Offset(m_pW->GridWidth, m_pW->GridHeight);
						Add(c, o.Parent ?? m_pOpen);
						Select(c, true);
					}
					Changed(ChangeType.Added);
					return;
				case Actions.ImageInsert:
					if (m_pImage.Items.Count == 0) return;
					MDObj g = Renumber(m_pImage.Clone());
					g.Handle = m_iNextHandle++;
					g.A = m_aDefault.Clone();
					g.Fit();
					Add(g, m_pOpen);
					Changed(ChangeType.Added);
					return;
				case Actions.ImageCopy:
					m_pImage.Items.Clear();
					foreach (MDObj o in l) Add(o.Clone(), m_pImage);
					m_iCurrent = l.Count > 0 ? l[0].Handle : m_iCurrent;
					return;
				case Actions.ImagePicture:
					foreach (MDObj o in l) o.Picture = RenderBitmap(m_pImage, Color.Transparent);
					Changed(ChangeType.Changed);
					return;
				case Actions.ImageSwap:
					List<MDObj> img = new List<MDObj>(m_pImage.Items);
					m_pImage.Items.Clear();
					foreach (MDObj o in l)
					{
						Remove(o);
						Add(o, m_pImage);
					}
					foreach (MDObj o in img) Add(Renumber(o), m_pOpen);
					Changed(ChangeType.Changed);
					return;
			}
		}

		private static List<MDObj> Reverse(List<MDObj> l)
		{
			List<MDObj> r = new List<MDObj>(l);
			r.Reverse();
			return r;
		}

		// Gives a copy and its children new handles.
		public MDObj Renumber(MDObj o)
		{
			o.Handle = m_iNextHandle++;
			foreach (MDObj c in o.All()) c.Handle = m_iNextHandle++;
			return o;
		}

		private void Group(List<MDObj> l)
		{
			if (l.Count == 0) return;
			MDObj parent = l[0].Parent ?? m_pOpen;
			MDObj g = new MDObj { Type = (int)ObjectTypes.Container, Handle = m_iNextHandle++, A = m_aDefault.Clone(), Parent = parent };
			int at = parent.Items.IndexOf(l[l.Count - 1]);
			foreach (MDObj o in l)
			{
				int i = o.Parent.Items.IndexOf(o);
				o.Parent.Items.Remove(o);
				if (o.Parent == parent && i < at) at--;
				o.Parent = g;
				Select(o, false);
				g.Items.Add(o);
			}
			g.Fit();
			parent.Items.Insert(Math.Max(0, Math.Min(at + 1, parent.Items.Count)), g);
			Select(g, true);
			m_iCurrent = g.Handle;
			Changed(ChangeType.Grouped);
		}

		private void Ungroup(List<MDObj> l)
		{
			bool done = false;
			foreach (MDObj g in l)
			{
				if (!g.IsContainer || g.Parent == null) continue;
				int at = g.Parent.Items.IndexOf(g);
				Remove(g);
				foreach (MDObj o in g.Items)
				{
					o.Parent = g.Parent;
					g.Parent.Items.Insert(at++, o);
					Select(o, true);
				}
				if (g.Items.Count > 0) m_iCurrent = g.Items[0].Handle;
				done = true;
			}
			if (done) Changed(ChangeType.Ungrouped);
		}

		private static void Order(MDObj o, Actions act)
		{
			List<MDObj> l = o.Parent.Items;
			int i = l.IndexOf(o), n = i;
			switch (act)
			{
				case Actions.SendBack: n = 0; break;
				case Actions.MoveFront: n = l.Count - 1; break;
				case Actions.OneDown: n = Math.Max(0, i - 1); break;
				case Actions.OneUp: n = Math.Min(l.Count - 1, i + 1); break;
			}
			l.RemoveAt(i);
			l.Insert(n, o);
		}

		private static void Flip(MDObj o, bool horz)
		{
			Point c = o.Centre;
			int sx = c.X * 2, sy = c.Y * 2;
			o.Map(p => horz ? new Point(sx - p.X, p.Y) : new Point(p.X, sy - p.Y));
			if (horz) { int t = o.L; o.L = sx - o.R; o.R = sx - t; if (o.Type != (int)ObjectTypes.Line) { t = o.L; o.L = o.R; o.R = t; } }
			else { int t = o.T; o.T = sy - o.B; o.B = sy - t; if (o.Type != (int)ObjectTypes.Line) { t = o.T; o.T = o.B; o.B = t; } }
			Normalize(o);
		}

		private static void Normalize(MDObj o)
		{
			if (o.Type == (int)ObjectTypes.Line || o.Type == (int)ObjectTypes.DimLine || o.IsLink) return;
			Rectangle r = o.Rect;
			o.L = r.Left; o.T = r.Top; o.R = r.Right; o.B = r.Bottom;
		}

		// Rotates by 90 degrees about a centre: left is counterclockwise on the screen.
		public static void Rotate(MDObj o, Point c, bool left)
		{
			o.Transform(p => left ? new Point(c.X + (p.Y - c.Y), c.Y - (p.X - c.X)) : new Point(c.X - (p.Y - c.Y), c.Y + (p.X - c.X)));
			Normalize(o);
		}

		public void RotatePicture(RotateType type)
		{
			Record();
			Point c = new Point(m_iPicLeft + m_iPicWidth / 2, m_iPicTop + m_iPicHeight / 2);
			foreach (MDObj o in m_pMain.Items)
			{
				Rotate(o, c, type == RotateType.ToLeft);
				if (type == RotateType.To180) Rotate(o, c, false);
			}
			if (type != RotateType.To180)
			{
				int w = m_iPicWidth;
				m_iPicWidth = m_iPicHeight;
				m_iPicHeight = w;
				m_iPicLeft = c.X - m_iPicWidth / 2;
				m_iPicTop = c.Y - m_iPicHeight / 2;
			}
			Changed(ChangeType.Rotated);
		}

		public int Overlapped(int handle, OverlappedFlags opt)
		{
			MDObj o = Need(handle);
			Rectangle r = o.Rect;
			if ((opt & OverlappedFlags.Border) != 0) r.Inflate(1, 1);
			IEnumerable<MDObj> l = (opt & OverlappedFlags.AllObjects) != 0 ? m_pMain.All() : (o.Parent ?? m_pOpen).Items;
			int n = 0;
			foreach (MDObj p in l)
			{
				if (p == o || p.IsLink) continue;
				Rectangle q = p.Rect;
				if ((opt & OverlappedFlags.Partly) != 0 ? !r.IntersectsWith(q) : !r.Contains(q)) continue;
				if ((opt & OverlappedFlags.Select) != 0) Select(p, true);
				n++;
			}
			if ((opt & OverlappedFlags.Select) != 0) Changed(ChangeType.Selection);
			return n;
		}

		// Lays the open container's objects out in rows, linked ones next to each other.
		public int Arrange(int delta)
		{
			List<MDObj> objs = new List<MDObj>(), order = new List<MDObj>();
			foreach (MDObj o in m_pOpen.Items) if (!o.IsLink && !IsLabel(o)) objs.Add(o);
			if (objs.Count == 0) return 0;
			Record();
			foreach (MDObj o in objs)
			{
				if (order.Contains(o)) continue;
				Queue<MDObj> q = new Queue<MDObj>();
				q.Enqueue(o);
				order.Add(o);
				while (q.Count > 0)
					foreach (MDObj n in Neighbours(q.Dequeue()))
						if (objs.Contains(n) && !order.Contains(n)) { order.Add(n); q.Enqueue(n); }
			}
			int cols = (int)Math.Ceiling(Math.Sqrt(order.Count)), cw = 0, ch = 0, moved = 0;
			foreach (MDObj o in order) { cw = Math.Max(cw, o.Rect.Width); ch = Math.Max(ch, o.Rect.Height); }
			for (int i = 0; i < order.Count; i++)
			{
				Rectangle r = order[i].Rect;
				int x = m_iPicLeft + delta + (i % cols) * (cw + delta), y = m_iPicTop + delta + (i / cols) * (ch + delta);
				if (r.X == x && r.Y == y) continue;
				order[i].Offset(x - r.X, y - r.Y);
				moved++;
			}
			UpdateLinks();
			Changed(ChangeType.Moved);
			return moved;
		}

		/*
		 * Links
		 */

		public bool IsLabel(MDObj o)
		{
			foreach (MDObj l in m_pMain.All()) if (l.IsLink && l.LinkLabel == o.Handle) return true;
			return false;
		}

		public IEnumerable<MDObj> LinksOf(MDObj o)
		{
			foreach (MDObj l in m_pMain.All()) if (l.IsLink && (l.LinkSrc == o.Handle || l.LinkDst == o.Handle)) yield return l;
		}

		private IEnumerable<MDObj> Neighbours(MDObj o)
		{
			foreach (MDObj l in LinksOf(o))
			{
				MDObj n = Find(l.LinkSrc == o.Handle ? l.LinkDst : l.LinkSrc);
				if (n != null) yield return n;
			}
		}

		public void CreateLink(int src, int dst, int type)
		{
			MDObj s = Need(src), d = Need(dst);
			Record();
			MDObj l = NewObject(type == (int)LinkType.Segmented ? (int)ObjectTypes.PolyLink : (int)ObjectTypes.Link, m_aDefault);
			l.LinkSrc = s.Handle;
			l.LinkDst = d.Handle;
			l.LinkType = type;
			Add(l, m_pOpen);
			Route(l);
			Changed(ChangeType.Added);
		}

		// A link's path between its objects' borders; its rectangle and label follow.
		public List<Point> Route(MDObj l)
		{
			MDObj s = Find(l.LinkSrc), d = Find(l.LinkDst);
			List<Point> pts = new List<Point>();
			if (s == null || d == null) return pts;
			Point a = Border(s.Rect, d.Centre), b = Border(d.Rect, s.Centre);
			pts.Add(a);
			if (l.LinkType == (int)LinkType.Segmented)
			{
				int mx = (a.X + b.X) / 2;
				pts.Add(new Point(mx, a.Y));
				pts.Add(new Point(mx, b.Y));
			}
			pts.Add(b);
			l.L = a.X; l.T = a.Y; l.R = b.X; l.B = b.Y;
			MDObj lab = Find(l.LinkLabel);
			if (lab != null)
			{
				Rectangle r = lab.Rect;
				lab.Offset((a.X + b.X) / 2 - r.Width / 2 - r.X, (a.Y + b.Y) / 2 - r.Height / 2 - r.Y);
			}
			return pts;
		}

		private static Point Border(Rectangle r, Point to)
		{
			Point c = new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
			double dx = to.X - c.X, dy = to.Y - c.Y;
			if (dx == 0 && dy == 0) return c;
			double k = Math.Min(dx == 0 ? double.MaxValue : r.Width / 2.0 / Math.Abs(dx), dy == 0 ? double.MaxValue : r.Height / 2.0 / Math.Abs(dy));
			return new Point(c.X + (int)Math.Round(dx * k), c.Y + (int)Math.Round(dy * k));
		}

		public MDObj CurLink
		{
			get
			{
				MDObj o = Cur;
				return o != null && o.IsLink ? o : null;
			}
		}

		// Sets a link end's attribute; Both sets start and end.
		public void SetLinkAttr(int idx, Action<MDAttr, int> set)
		{
			if (idx < 0 || idx > 4) Fail(errArgument, "Invalid link index " + idx);
			int i = idx == (int)LinkIndex.Both ? -1 : Math.Min(idx, 2);
			SetAttr(a =>
			{
				if (i < 0) { set(a, 0); set(a, 1); }
				else set(a, i);
			});
		}

		public static int EndIndex(int idx)
		{
			return idx == (int)LinkIndex.Both ? 0 : Math.Min(Math.Max(idx, 0), 2);
		}

		public int LinkObject(int idx)
		{
			MDObj l = CurLink;
			if (l == null) return 0;
			return idx == (int)LinkIndex.End ? l.LinkDst : idx == (int)LinkIndex.Label ? l.LinkLabel : l.LinkSrc;
		}

		public void SetLinkObject(int idx, int handle)
		{
			MDObj l = CurLink;
			if (l == null) return;
			if (handle != 0) Need(handle);
			Record();
			if (idx == (int)LinkIndex.End) l.LinkDst = handle;
			else if (idx == (int)LinkIndex.Label) l.LinkLabel = handle;
			else l.LinkSrc = handle;
			Route(l);
			Changed(ChangeType.Changed);
		}

		public List<MDObj> CurLinks()
		{
			MDObj o = Cur;
			return o == null ? new List<MDObj>() : new List<MDObj>(LinksOf(o));
		}

		public void UpdateLinks()
		{
			foreach (MDObj l in m_pMain.All()) if (l.IsLink) Route(l);
		}

		/*
		 * Undo and redo: each step keeps the picture as it was
		 */

		public void Record()
		{
			if (m_iUndoLevels <= 0) return;
			if (m_iGrouping != 0)
			{
				if (m_bGroupRecorded) return;
				m_bGroupRecorded = true;
			}
			m_lUndo.Add(m_pMain.Clone());
			m_lRedo.Clear();
			Trim(m_lUndo, m_iUndoLevels);
		}

		private static void Trim(List<MDObj> l, int max)
		{
			if (l.Count > max) l.RemoveRange(0, l.Count - Math.Max(max, 0));
		}

		public int UndoLevels
		{
			get { return m_iUndoLevels; }
			set
			{
				m_iUndoLevels = Math.Max(0, value);
				Trim(m_lUndo, m_iUndoLevels);
				Trim(m_lRedo, m_iUndoLevels);
			}
		}

		public int Grouping
		{
			get { return m_iGrouping; }
			set
			{
				m_iGrouping = value;
				m_bGroupRecorded = false;
			}
		}

		public int UndoCount { get { return m_lUndo.Count; } set { Trim(m_lUndo, value); } }
		public int RedoCount { get { return m_lRedo.Count; } set { Trim(m_lRedo, value); } }

		public int Undo(int n, bool redo)
		{
			List<MDObj> from = redo ? m_lRedo : m_lUndo, to = redo ? m_lUndo : m_lRedo;
			int done = 0;
			while (done < n && from.Count > 0)
			{
				to.Add(m_pMain);
				Restore(from[from.Count - 1]);
				from.RemoveAt(from.Count - 1);
				done++;
			}
			if (done > 0) Changed(ChangeType.Changed);
			return done;
		}

		private void Restore(MDObj main)
		{
			m_pMain = main;
			m_pMain.Parent = null;
			m_pMain.Owner = this;
			lock (s_Ids) s_Ids[((TMObject*)m_pW->PictMain)->m_uId] = main;
			m_pOpen = m_pMain;
			if (m_iCurrent >= (int)ObjHandle.Valid && Find(m_iCurrent) == null) m_iCurrent = (int)ObjHandle.CurrAttr;
		}

		/*
		 * Scroll bars
		 */

		private HScrollBar m_pHScroll;
		private VScrollBar m_pVScroll;

		public void UpdateScrollBars()
		{
			if (m_pCtl == null || m_pHScroll == null) return;
			ScrollBarStyle st = m_pW->ScrollBars;
			Size c = m_pCtl.ClientSize;
			int w = m_iXSize / TwipsPerPixel, h = m_iYSize / TwipsPerPixel;
			bool always = st == ScrollBarStyle.Always || st == ScrollBarStyle.Always95;
			bool hs = st != ScrollBarStyle.None && (always || w > c.Width);
			bool vs = st != ScrollBarStyle.None && (always || h > c.Height);
			Setup(m_pHScroll, hs, w, c.Width - (vs ? m_pVScroll.Width : 0), -m_iXOfs / TwipsPerPixel);
			Setup(m_pVScroll, vs, h, c.Height - (hs ? m_pHScroll.Height : 0), -m_iYOfs / TwipsPerPixel);
		}

		private static void Setup(ScrollBar sb, bool show, int total, int view, int pos)
		{
			sb.Visible = show;
			if (!show) return;
			sb.Minimum = 0;
			sb.Maximum = Math.Max(total, view);
			sb.LargeChange = Math.Max(1, view);
			sb.SmallChange = Math.Max(1, view / 10);
			sb.Value = Math.Max(sb.Minimum, Math.Min(pos, Math.Max(0, sb.Maximum - sb.LargeChange + 1)));
		}

		private void CreateScrollBars()
		{
			m_pHScroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
			m_pVScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
			m_pHScroll.Scroll += (s, e) => ScrollTo(-e.NewValue * TwipsPerPixel, m_iYOfs);
			m_pVScroll.Scroll += (s, e) => ScrollTo(m_iXOfs, -e.NewValue * TwipsPerPixel);
			m_pCtl.Controls.Add(m_pHScroll);
			m_pCtl.Controls.Add(m_pVScroll);
		}

		// Scrolls to the offsets (twips); ScrollCheck keeps the picture inside the view.
		public void ScrollTo(int x, int y)
		{
			if (m_pW->ScrollCheck != 0)
			{
				Size c = ClientPixels;
				x = Clamp(x, c.Width * TwipsPerPixel - m_iXSize);
				y = Clamp(y, c.Height * TwipsPerPixel - m_iYSize);
			}
			if (x == m_iXOfs && y == m_iYOfs) return;
			m_iXOfs = x;
			m_iYOfs = y;
			UpdateScrollBars();
			Invalidate();
			if (m_pSink != null) m_pSink._Scroll();
		}

		private static int Clamp(int v, int free)
		{
			return free < 0 ? Math.Max(free, Math.Min(0, v)) : Math.Max(0, Math.Min(free, v));
		}

		public void Host(Control ctl)
		{
			if (m_pCtl != null)
			{
				m_pCtl.Paint -= OnPaint;
				Unhook(m_pCtl);
				m_pCtl.Controls.Remove(m_pHScroll);
				m_pCtl.Controls.Remove(m_pVScroll);
				m_pHScroll = null;
				m_pVScroll = null;
			}
			m_pCtl = ctl;
			m_pSink = ctl as IEventSink;
			if (ctl == null) return;
			ctl.Paint += OnPaint;
			Hook(ctl);
			CreateScrollBars();
			ApplyAutoScale();
		}
	}
}
