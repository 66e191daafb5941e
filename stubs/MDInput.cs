// Stand-in for the native MetaDraw engine's input handling: editing with the mouse and
// keys, hit and hotspot detection, mouse, wheel and keyboard scrolling. Without window
// subclassing under Mono it listens to the host control's own mouse events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WELRONEX.MetaDraw
{
	internal unsafe partial class MDEngine
	{
		private const int WM_SETCURSOR = 0x0020, HTCLIENT = 1;
		private enum Drag { None, Draw, Poly, Move, Resize, Rotate, Scroll, Link }

		private Drag m_eDrag;
		private Point m_ptDown, m_ptLast;
		private MDObj m_pNew, m_pHot, m_pType;
		private int m_iMarker, m_iScrollX, m_iScrollY;
		private Rectangle m_rcStart;
		private bool m_bMoved, m_bTyped, m_bFit;

		private void Hook(Control c)
		{
			c.MouseDown += OnMouseDown;
			c.MouseMove += OnMouseMove;
			c.MouseUp += OnMouseUp;
			c.MouseWheel += OnMouseWheel;
		}

		private void Unhook(Control c)
		{
			c.MouseDown -= OnMouseDown;
			c.MouseMove -= OnMouseMove;
			c.MouseUp -= OnMouseUp;
			c.MouseWheel -= OnMouseWheel;
		}

		private EditMode Mode { get { return (EditMode)m_pW->EditMode; } }
		private bool Can(EditFlags f) { return (m_pW->Allow & f) != 0; }

		private Point Logic(Point px)
		{
			Point p = new Point(ToLogicX(px.X), ToLogicY(px.Y));
			if (m_pW->GridAlign != 0 && m_pW->GridWidth > 0 && m_pW->GridHeight > 0)
			{
				p.X = m_iPicLeft + (int)Math.Round((double)(p.X - m_iPicLeft) / m_pW->GridWidth) * m_pW->GridWidth;
				p.Y = m_iPicTop + (int)Math.Round((double)(p.Y - m_iPicTop) / m_pW->GridHeight) * m_pW->GridHeight;
			}
			return p;
		}

		// The front object of the open container under a client point, within HitSensitivity.
		public MDObj HitTest(Point px, IEnumerable<MDObj> objs)
		{
			List<MDObj> l = new List<MDObj>(objs);
			float tol = m_pW->HitSensitivity;
			for (int i = l.Count - 1; i >= 0; i--)
			{
				MDObj o = l[i];
				if ((o.Status & MDObj.stVisible) == 0 && m_pW->ShowNotVisible == 0) continue;
				if (o.Type == (int)ObjectTypes.Line || o.Type == (int)ObjectTypes.DimLine || o.IsLink)
				{
					PointF a = new PointF(ToClientX(o.L), ToClientY(o.T)), b = new PointF(ToClientX(o.R), ToClientY(o.B));
					if (Distance(px, a, b) <= tol) return o;
					continue;
				}
				RectangleF r = RectangleF.FromLTRB(ToClientX(o.Rect.Left), ToClientY(o.Rect.Top), ToClientX(o.Rect.Right), ToClientY(o.Rect.Bottom));
				r.Inflate(tol, tol);
				if (r.Contains(px)) return o;
			}
			return null;
		}

		private static double Distance(Point p, PointF a, PointF b)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
			double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
			double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
			return Math.Sqrt(x * x + y * y);
		}

		// The marker (0..7, clockwise from the top left) of a selected object under the point, or -1.
		private int HitMarker(Point px, out MDObj obj)
		{
			float s = Math.Max(m_fMarker * 96 / 72 / 2, m_pW->HitSensitivity);
			foreach (MDObj o in Selected())
			{
				Rectangle r = o.Rect;
				float l = ToClientX(r.Left), t = ToClientY(r.Top), rr = ToClientX(r.Right), b = ToClientY(r.Bottom);
				float[] xs = { l, (l + rr) / 2, rr, rr, rr, (l + rr) / 2, l, l }, ys = { t, t, t, (t + b) / 2, b, b, b, (t + b) / 2 };
				for (int i = 0; i < 8; i++)
					if (Math.Abs(px.X - xs[i]) <= s && Math.Abs(px.Y - ys[i]) <= s) { obj = o; return i; }
			}
			obj = null;
			return -1;
		}

		private bool ScrollButton(MouseButtons b)
		{
			ScrollType st = m_pW->ScrollMode;
			return (b == MouseButtons.Right && (st & ScrollType.Right) != 0) || (b == MouseButtons.Middle && (st & ScrollType.Middle) != 0) || (b == MouseButtons.Left && (st & ScrollType.Left) != 0);
		}

		private static ObjectTypes? ShapeOf(EditMode m)
		{
			switch (m)
			{
				case EditMode.Line: return ObjectTypes.Line;
				case EditMode.Rectangle: return ObjectTypes.Rectangle;
				case EditMode.RoundRect: return ObjectTypes.RoundRect;
				case EditMode.Ellipse: return ObjectTypes.Ellipse;
				case EditMode.Arc: return ObjectTypes.Arc;
				case EditMode.Pie: return ObjectTypes.Pie;
				case EditMode.Chord: return ObjectTypes.Chord;
				case EditMode.Text: return ObjectTypes.Text;
				case EditMode.Image: return ObjectTypes.Image;
				case EditMode.Bezier: return ObjectTypes.Bezier;
				case EditMode.DimLine: return ObjectTypes.DimLine;
			}
			return null;
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			m_ptDown = m_ptLast = e.Location;
			m_bMoved = false;
			m_pType = null;
			bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
			if (m_eDrag == Drag.Poly)
			{
				if (e.Clicks > 1) EndPoly();
				else m_pNew.Pts.Add(Logic(e.Location));
				return;
			}
			if (ScrollButton(e.Button))
			{
				m_eDrag = Drag.Scroll;
				m_iScrollX = m_iXOfs;
				m_iScrollY = m_iYOfs;
				return;
			}
			if (e.Button != MouseButtons.Left) return;
			EditMode mode = Mode;
			ObjectTypes? shape = ShapeOf(mode);
			if (mode == EditMode.View)
			{
				MDObj o = HitTest(e.Location, m_pOpen.Items);
				if (o != null && Allowed(EventMasks.HitObject))
				{
					if (e.Clicks > 1) m_pSink._HitObjectDouble(e.X * TwipsPerPixel, e.Y * TwipsPerPixel);
					else m_pSink._HitObject(e.X * TwipsPerPixel, e.Y * TwipsPerPixel);
				}
			}
			else if (shape != null || mode == EditMode.Polyline || mode == EditMode.Polygon)
			{
				Point p = Logic(e.Location);
				Record();
				m_pNew = NewObject((int)(shape ?? (mode == EditMode.Polyline ? ObjectTypes.Polyline : ObjectTypes.Polygon)), m_aDefault);
				m_pNew.L = m_pNew.R = p.X;
				m_pNew.T = m_pNew.B = p.Y;
				m_pNew.Pts.Clear();
				if (shape == null) m_pNew.Pts.AddRange(new[] { p, p });
				Add(m_pNew, m_pOpen);
				m_eDrag = shape == null ? Drag.Poly : Drag.Draw;
				Changed(ChangeType.Added);
			}
			else if (mode == EditMode.Select)
			{
				MDObj o = null;
				m_iMarker = Can(EditFlags.Resize) ? HitMarker(e.Location, out o) : -1;
				if (m_iMarker >= 0)
				{
					Record();
					m_pNew = o;
					m_rcStart = o.Rect;
					m_eDrag = Drag.Resize;
					return;
				}
				o = HitTest(e.Location, m_pOpen.Items);
				if (e.Clicks > 1)
				{
					if (Can(EditFlags.Open) && (o == null || o.IsContainer)) Open(o ?? m_pOpen.Parent ?? m_pMain);
					return;
				}
				if (o == null)
				{
					if (Selected().Count > 0) { Deselect(); Changed(ChangeType.Selection); }
					return;
				}
				if (!Can(EditFlags.Select)) return;
				if (shift && Can(EditFlags.SelShift)) Select(o, (o.Status & MDObj.stSelected) == 0);
				else if ((o.Status & MDObj.stSelected) == 0) { Deselect(); Select(o, true); }
				m_iCurrent = o.Handle;
				Changed(ChangeType.Selection);
				if (Can(EditFlags.Move) && (o.Status & MDObj.stSelected) != 0) { Record(); m_eDrag = Drag.Move; }
			}
			else if (mode == EditMode.Rotate)
			{
				if (Selected().Count == 0) return;
				Record();
				m_eDrag = Drag.Rotate;
			}
			else if (mode == EditMode.Zoom)
			{
				int lx = ToLogicX(e.X), ly = ToLogicY(e.Y);
				int zc = m_pW->ZCenter;
				m_pW->ZCenter = 0;
				Zoom = Zoom * (shift ? 0.5f : 2f);
				m_pW->ZCenter = zc;
				ScrollTo(m_iXOfs + (int)Math.Round((e.X - ToClientX(lx)) * TwipsPerPixel), m_iYOfs + (int)Math.Round((e.Y - ToClientY(ly)) * TwipsPerPixel));
			}
			else if (mode == EditMode.LinkLine || mode == EditMode.LinkPoly)
			{
				m_pNew = HitTest(e.Location, m_pOpen.Items);
				if (m_pNew != null) m_eDrag = Drag.Link;
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			Point p0 = Logic(m_ptLast), p1 = Logic(e.Location);
			int dx = p1.X - p0.X, dy = p1.Y - p0.Y;
			switch (m_eDrag)
			{
				case Drag.None:
					if (m_pW->DetectHotSpots != 0) TrackHotSpot(e.Location);
					return;
				case Drag.Draw:
					m_pNew.R = p1.X;
					m_pNew.B = p1.Y;
					if (m_pNew.Type != (int)ObjectTypes.Line && m_pNew.Type != (int)ObjectTypes.DimLine) m_pNew.Pts = Shape(m_pNew.Type, m_pNew.Rect);
					break;
				case Drag.Poly:
					m_pNew.Pts[m_pNew.Pts.Count - 1] = p1;
					m_pNew.FitPoints();
					break;
				case Drag.Move:
					if (dx == 0 && dy == 0) return;
					foreach (MDObj o in Selected()) o.Offset(dx, dy);
					UpdateLinks();
					m_bMoved = true;
					break;
				case Drag.Resize:
					Resize(m_pNew, Logic(m_ptDown), p1);
					UpdateLinks();
					m_bMoved = true;
					break;
				case Drag.Rotate:
					foreach (MDObj o in Selected())
					{
						PointF c = new PointF(ToClientX(o.Centre.X), ToClientY(o.Centre.Y));
						double a = Math.Atan2(m_ptLast.Y - c.Y, m_ptLast.X - c.X) - Math.Atan2(e.Y - c.Y, e.X - c.X);
						if (o.A != null) o.A.Rotation = (float)((o.A.Rotation + a * 180 / Math.PI) % 360);
					}
					m_bMoved = true;
					break;
				case Drag.Scroll:
					bool rev = (m_pW->ScrollMode & (ScrollType.Reverse | ScrollType.LReverse)) != 0;
					int sx = (e.X - m_ptDown.X) * TwipsPerPixel, sy = (e.Y - m_ptDown.Y) * TwipsPerPixel;
					ScrollTo(m_iScrollX + (rev ? -sx : sx), m_iScrollY + (rev ? -sy : sy));
					break;
				case Drag.Link:
					break;
			}
			m_ptLast = e.Location;
			Invalidate();
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			Drag d = m_eDrag;
			if (d == Drag.Poly || d == Drag.None) return;
			m_eDrag = Drag.None;
			switch (d)
			{
				case Drag.Draw:
					MDObj o = m_pNew;
					m_pNew = null;
					Normalize(o);
					if (o.Type == (int)ObjectTypes.Text)
					{
						m_pType = o;
						m_bTyped = false;
						m_bFit = o.Rect.Width == 0 || o.Rect.Height == 0;
					}
					Changed(ChangeType.Completed);
					break;
				case Drag.Move:
					if (m_bMoved) Changed(ChangeType.Moved);
					break;
				case Drag.Resize:
					if (m_bMoved) Changed(ChangeType.Resized);
					break;
				case Drag.Rotate:
					if (m_bMoved) Changed(ChangeType.Rotated);
					break;
				case Drag.Link:
					MDObj dst = HitTest(e.Location, m_pOpen.Items);
					if (dst != null && dst != m_pNew) CreateLink(m_pNew.Handle, dst.Handle, Mode == EditMode.LinkPoly ? (int)LinkType.Segmented : (int)LinkType.Straight);
					break;
			}
		}

		private void EndPoly()
		{
			MDObj o = m_pNew;
			m_pNew = null;
			m_eDrag = Drag.None;
			if (o.Pts.Count > 2 && o.Pts[o.Pts.Count - 1] == o.Pts[o.Pts.Count - 2]) o.Pts.RemoveAt(o.Pts.Count - 1);
			o.FitPoints();
			Changed(ChangeType.Completed);
		}

		// Moves the dragged marker's sides to the point; KeepRatio keeps the proportions.
		private void Resize(MDObj o, Point from, Point to)
		{
			Rectangle r = m_rcStart;
			int l = r.Left, t = r.Top, rr = r.Right, b = r.Bottom, dx = to.X - from.X, dy = to.Y - from.Y;
			if (m_iMarker == 0 || m_iMarker == 6 || m_iMarker == 7) l += dx;
			if (m_iMarker >= 2 && m_iMarker <= 4) rr += dx;
			if (m_iMarker <= 2) t += dy;
			if (m_iMarker >= 4 && m_iMarker <= 6) b += dy;
			if (Can(EditFlags.KeepRatio) && r.Width > 0 && r.Height > 0)
			{
				double k = Math.Max(Math.Abs((double)(rr - l) / r.Width), Math.Abs((double)(b - t) / r.Height));
				if (m_iMarker == 0 || m_iMarker == 6 || m_iMarker == 7) l = rr - (int)Math.Round(r.Width * k); else rr = l + (int)Math.Round(r.Width * k);
				if (m_iMarker <= 2) t = b - (int)Math.Round(r.Height * k); else b = t + (int)Math.Round(r.Height * k);
			}
			o.SetRect(Math.Min(l, rr), Math.Min(t, b), Math.Max(l, rr), Math.Max(t, b));
		}

		private void OnMouseWheel(object sender, MouseEventArgs e)
		{
			ScrollType st = m_pW->ScrollMode;
			if ((st & ScrollType.WheelZoom) != 0) Zoom = Zoom * (e.Delta > 0 ? 1.25f : 0.8f);
			else if ((st & ScrollType.Wheel) != 0) ScrollTo(m_iXOfs, m_iYOfs + Math.Sign(e.Delta) * ClientPixels.Height * TwipsPerPixel / 10);
			else return;
			if ((st & ScrollType.WheelZoom) != 0 && m_pSink != null) m_pSink._Scroll();
		}

		public void KeyDown(Keys k)
		{
			switch (k & Keys.KeyCode)
			{
				case Keys.Escape:
					if (m_pNew != null && (m_eDrag == Drag.Draw || m_eDrag == Drag.Poly)) CancelEdit();
					break;
				case Keys.Delete:
					if (Mode == EditMode.Select && Selected().Count > 0) RemoveObject((int)ObjHandle.Selected);
					break;
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					if (m_pW->ScrollKeyboard == 0) break;
					Size c = ClientPixels;
					int sx = c.Width * TwipsPerPixel / 10, sy = c.Height * TwipsPerPixel / 10;
					Keys kc = k & Keys.KeyCode;
					ScrollTo(m_iXOfs + (kc == Keys.Left ? sx : kc == Keys.Right ? -sx : 0), m_iYOfs + (kc == Keys.Up ? sy : kc == Keys.Down ? -sy : 0));
					break;
			}
		}

		// A character typed goes to the text object just drawn or placed: Backspace takes the
		// last one away, Enter or Escape ends the typing. One undo step takes the typing back.
		public void KeyPress(char ch)
		{
			MDObj o = m_pType;
			if (o == null || !m_pOpen.Items.Contains(o)) return;
			if (ch == '\r' || ch == '\x1b') { m_pType = null; return; }
			if (ch == '\b' ? o.Text.Length == 0 : char.IsControl(ch)) return;
			if (!m_bTyped) Record();
			m_bTyped = true;
			o.Text = ch == '\b' ? o.Text.Substring(0, o.Text.Length - 1) : o.Text + ch;
			if (m_bFit) FitText(o);
			Changed(ChangeType.Edited);
		}

		// A text object placed by a click takes the size of its text.
		private void FitText(MDObj o)
		{
			SizeF s;
			using (Bitmap b = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(b))
			using (Font f = MakeFont(o.A ?? m_aDefault, 1)) s = g.MeasureString(o.Text, f);
			o.SetRect(o.L, o.T, ToLogicX(ToClientX(o.L) + Math.Ceiling(s.Width)), ToLogicY(ToClientY(o.T) + Math.Ceiling(s.Height)));
		}

		// Ends a draw in progress: the new object is taken away.
		public void CancelEdit()
		{
			m_pType = null;
			Drag d = m_eDrag;
			m_eDrag = Drag.None;
			if (m_pNew == null || (d != Drag.Draw && d != Drag.Poly)) { m_pNew = null; return; }
			Remove(m_pNew);
			m_pNew = null;
			Changed(ChangeType.Canceled);
		}

		private void TrackHotSpot(Point px)
		{
			List<MDObj> hot = new List<MDObj>();
			foreach (MDObj o in m_pMain.All()) if ((o.Status & MDObj.stHotSpot) != 0) hot.Add(o);
			MDObj h = HitTest(px, hot);
			HotSpot state;
			if (m_pHot != null && h != m_pHot)
			{
				state = HotSpot.Leave;
				if (Allowed(EventMasks.OnHotspot)) m_pSink._OnHotSpot(px.X * TwipsPerPixel, px.Y * TwipsPerPixel, ref state);
			}
			state = h == null ? HotSpot.Leave : h == m_pHot ? HotSpot.Over : HotSpot.Enter;
			m_pHot = h;
			if (h == null) { UpdateCursor(); return; }
			if (Allowed(EventMasks.OnHotspot)) m_pSink._OnHotSpot(px.X * TwipsPerPixel, px.Y * TwipsPerPixel, ref state);
			if (state != HotSpot.UserCursor && m_pCtl != null) m_pCtl.Cursor = Cursors.Hand;
		}

		public void UpdateCursor()
		{
			if (m_pCtl != null) m_pCtl.Cursor = PointerCursor(m_pW->MousePointer);
		}

		private Cursor PointerCursor(MousePointer mp)
		{
			switch (mp)
			{
				case MousePointer.Cross: case MousePointer.DrawPen: return Cursors.Cross;
				case MousePointer.HBeam: return Cursors.IBeam;
				case MousePointer.Size: case MousePointer.Move: case MousePointer.MoveObj: case MousePointer.ScrollAll: return Cursors.SizeAll;
				case MousePointer.SizeNESW: return Cursors.SizeNESW;
				case MousePointer.SizeNS: return Cursors.SizeNS;
				case MousePointer.SizeNWSE: return Cursors.SizeNWSE;
				case MousePointer.SizeWE: return Cursors.SizeWE;
				case MousePointer.UpArrow: return Cursors.UpArrow;
				case MousePointer.HourGlass: return Cursors.WaitCursor;
				case MousePointer.NoDrop: return Cursors.No;
				case MousePointer.HotSpot: case MousePointer.LinkSrc: case MousePointer.LinkDst: return Cursors.Hand;
				case MousePointer.User: return m_pCursor ?? Cursors.Default;
			}
			return Cursors.Default;
		}

		public bool SetCursorMessage(int msg, ushort hitTest)
		{
			if (msg != WM_SETCURSOR || hitTest != HTCLIENT || m_pCtl == null) return false;
			m_pCtl.Cursor = m_pHot != null ? Cursors.Hand : PointerCursor(m_pW->MousePointer);
			return true;
		}
	}
}
