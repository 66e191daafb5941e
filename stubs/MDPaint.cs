// Stand-in for the native MetaDraw engine's renderer: draws the picture with System.Drawing
// on the control's Paint, into ExportDC's device and into bitmaps.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WELRONEX.MetaDraw
{
	internal unsafe partial class MDEngine
	{
		private const uint WS_BORDER = 0x00800000, WS_EX_CLIENTEDGE = 0x00000200;

		private void OnPaint(object sender, PaintEventArgs e)
		{
			if (m_pW->NoRedraw != 0) return;
			Rectangle rc = m_pCtl.ClientRectangle;
			if (m_pW->Repaint == RepaintType.Buffered && rc.Width > 0 && rc.Height > 0)
			{
				using (Bitmap b = new Bitmap(rc.Width, rc.Height))
				{
					using (Graphics g = Graphics.FromImage(b)) Draw(g, rc, false);
					e.Graphics.DrawImageUnscaled(b, 0, 0);
				}
			}
			else Draw(e.Graphics, rc, false);
			uint st = (uint)Module1.GetWindowLongW(m_pW->hWnd, -16), ex = (uint)Module1.GetWindowLongW(m_pW->hWnd, -20);
			if ((ex & WS_EX_CLIENTEDGE) != 0) ControlPaint.DrawBorder3D(e.Graphics, rc, Border3DStyle.Sunken);
			else if ((st & WS_BORDER) != 0) ControlPaint.DrawBorder(e.Graphics, rc, Color.Black, ButtonBorderStyle.Solid);
		}

		// The logical to client transform of the current view.
		public Matrix ViewMatrix()
		{
			float sx = (float)m_iXSize / m_iPicWidth / TwipsPerPixel, sy = (float)m_iYSize / m_iPicHeight / TwipsPerPixel;
			return new Matrix(sx, 0, 0, sy, ToClientX(0), ToClientY(0));
		}

		public RectangleF PictureRect()
		{
			float x = ToClientX(m_iPicLeft), y = ToClientY(m_iPicTop);
			return RectangleF.FromLTRB(x, y, ToClientX(m_iPicLeft + m_iPicWidth), ToClientY(m_iPicTop + m_iPicHeight));
		}

		// Draws the whole picture: background, grid, objects, markers.
		public void Draw(Graphics g, Rectangle client, bool export)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Color back = Module1.ToColor((uint)m_pW->PicBackColor);
			RectangleF pic = PictureRect();
			if (!export || (m_pW->ExportOptions & ExportFlags.Transparent) == 0)
				using (Brush b = new SolidBrush(back)) g.FillRectangle(b, client);
			if (m_iGradient != 0 && pic.Width > 0 && pic.Height > 0)
			{
				Color to = Module1.ToColor(m_aDefault.FillColor);
				bool vert = m_iGradient == (int)GradientStyle.TopToBottom || m_iGradient == (int)GradientStyle.CenterVert;
				using (LinearGradientBrush b = new LinearGradientBrush(pic, back, to, vert ? 90f : 0f))
				{
					if (m_iGradient >= (int)GradientStyle.CenterHorz) b.SetBlendTriangularShape(0.5f);
					g.FillRectangle(b, pic);
				}
			}
			if (m_pBack != null) DrawBack(g, pic);
			if (m_pW->GridShow == (int)GridView.Under) DrawGrid(g, pic);
			GraphicsState gs = g.Save();
			if (export && (m_pW->ExportOptions & ExportFlags.Clipping) != 0)
				g.SetClip(RectangleF.FromLTRB(ToClientX(m_pW->Clip.Left * m_iPicWidth / (double)m_iXSize + m_iPicLeft), ToClientY(m_pW->Clip.Top * m_iPicHeight / (double)m_iYSize + m_iPicTop),
					ToClientX((m_pW->Clip.Left + m_pW->Clip.Width) * m_iPicWidth / (double)m_iXSize + m_iPicLeft), ToClientY((m_pW->Clip.Top + m_pW->Clip.Height) * m_iPicHeight / (double)m_iYSize + m_iPicTop)));
			int num = 0;
			foreach (MDObj o in m_pMain.Items)
			{
				num++;
				if (export && m_pSink != null)
				{
					ExportState st = ExportState.Process;
					m_pSink._Export(num, ref st);
					if (st == ExportState.Skip) continue;
				}
				DrawObject(g, o);
			}
			g.Restore(gs);
			if (m_pW->GridShow == (int)GridView.Above) DrawGrid(g, pic);
			using (Pen p = new Pen(Module1.ToColor((uint)m_pW->BorderColor))) g.DrawRectangle(p, pic.X, pic.Y, pic.Width, pic.Height);
			if (!export) DrawMarkers(g);
		}

		private void DrawBack(Graphics g, RectangleF pic)
		{
			BackPictureAlignments al = (BackPictureAlignments)m_iBackAlign;
			if (al == BackPictureAlignments.Stretch) g.DrawImage(m_pBack, pic);
			else if (al == BackPictureAlignments.Tile)
				using (TextureBrush b = new TextureBrush(m_pBack))
				{
					b.TranslateTransform(pic.X, pic.Y);
					g.FillRectangle(b, pic);
				}
			else
			{
				int col = (int)al / 3, row = (int)al % 3;
				float x = pic.X + (pic.Width - m_pBack.Width) * col / 2, y = pic.Y + (pic.Height - m_pBack.Height) * row / 2;
				g.DrawImage(m_pBack, x, y, m_pBack.Width, m_pBack.Height);
			}
		}

		private void DrawGrid(Graphics g, RectangleF pic)
		{
			int gw = m_pW->GridWidth, gh = m_pW->GridHeight;
			if (gw <= 0 || gh <= 0) return;
			float dx = ToClientX(m_iPicLeft + gw) - ToClientX(m_iPicLeft), dy = ToClientY(m_iPicTop + gh) - ToClientY(m_iPicTop);
			if (Math.Abs(dx) < 3 || Math.Abs(dy) < 3) return;
			Color c = Module1.ToColor((uint)m_pW->GridColor);
			GridStyle st = (GridStyle)m_pW->GridStyle;
			using (Pen p = new Pen(c))
			using (Brush b = new SolidBrush(c))
			{
				if (st == GridStyle.Dotted) p.DashStyle = DashStyle.Dot;
				if (st == GridStyle.Dashed) p.DashStyle = DashStyle.Dash;
				for (int x = 0; x <= m_iPicWidth; x += gw)
				{
					float px = ToClientX(m_iPicLeft + x);
					if (st != GridStyle.Dots) { g.DrawLine(p, px, pic.Top, px, pic.Bottom); continue; }
					for (int y = 0; y <= m_iPicHeight; y += gh) g.FillRectangle(b, px, ToClientY(m_iPicTop + y), 1, 1);
				}
				if (st != GridStyle.Dots)
					for (int y = 0; y <= m_iPicHeight; y += gh)
					{
						float py = ToClientY(m_iPicTop + y);
						g.DrawLine(p, pic.Left, py, pic.Right, py);
					}
			}
		}

		private void DrawMarkers(Graphics g)
		{
			float s = m_fMarker * 96 / 72;
			foreach (MDObj o in Selected())
			{
				Rectangle r = o.Rect;
				float l = ToClientX(r.Left), t = ToClientY(r.Top), rr = ToClientX(r.Right), b = ToClientY(r.Bottom), mx = (l + rr) / 2, my = (t + b) / 2;
				foreach (PointF p in new[] { new PointF(l, t), new PointF(mx, t), new PointF(rr, t), new PointF(rr, my), new PointF(rr, b), new PointF(mx, b), new PointF(l, b), new PointF(l, my) })
				{
					g.FillRectangle(Brushes.Black, p.X - s / 2, p.Y - s / 2, s, s);
					g.DrawRectangle(Pens.White, p.X - s / 2, p.Y - s / 2, s, s);
				}
			}
		}

		// The colour a drawing mode makes of a colour over a white picture.
		private static Color RasterOp(int mode, Color c)
		{
			switch ((DrawMode)mode)
			{
				case WELRONEX.MetaDraw.DrawMode.Blackness: return Color.Black;
				case WELRONEX.MetaDraw.DrawMode.Whiteness: return Color.White;
				case WELRONEX.MetaDraw.DrawMode.NotCopyPen:
				case WELRONEX.MetaDraw.DrawMode.Invert:
				case WELRONEX.MetaDraw.DrawMode.XorPen:
				case WELRONEX.MetaDraw.DrawMode.MergeNotPen:
				case WELRONEX.MetaDraw.DrawMode.MaskPenNot: return Color.FromArgb(c.A, 255 - c.R, 255 - c.G, 255 - c.B);
			}
			return c;
		}

		private Pen MakePen(MDAttr a, float scale, Color? over)
		{
			int st = a.LineStyle & 0x0F;
			if (st == (int)LineStyle.Null) return null;
			Pen p = new Pen(over ?? RasterOp(a.DrawMode, Module1.ToColor(a.LineColor)), Math.Max(a.LineWidth, 0.1f) * Zoom / scale);
			switch ((LineStyle)st)
			{
				case LineStyle.Dash: p.DashStyle = DashStyle.Dash; break;
				case LineStyle.Dot: p.DashStyle = DashStyle.Dot; break;
				case LineStyle.DashDot: p.DashStyle = DashStyle.DashDot; break;
				case LineStyle.DashDotDot: p.DashStyle = DashStyle.DashDotDot; break;
				case LineStyle.InsideFrame: p.Alignment = PenAlignment.Inset; break;
			}
			LineCap cap = (a.LineStyle & (int)LineStyle.fEndCapFlat) != 0 ? LineCap.Flat : (a.LineStyle & (int)LineStyle.fEndCapSquare) != 0 ? LineCap.Square : LineCap.Round;
			p.SetLineCap(cap, cap, DashCap.Flat);
			p.LineJoin = (a.LineStyle & (int)LineStyle.fCornerBevel) != 0 ? LineJoin.Bevel : (a.LineStyle & (int)LineStyle.fCornerSquare) != 0 ? LineJoin.Miter : LineJoin.Round;
			return p;
		}

		private Brush MakeBrush(MDAttr a, RectangleF r, Color? over)
		{
			if (over != null) return new SolidBrush(over.Value);
			Color fc = RasterOp(a.DrawMode, Module1.ToColor(a.FillColor)), bc = a.BackStyle == (int)BackStyle.Opaque ? Module1.ToColor(a.BackColor) : Color.Transparent;
			switch ((FillStyle)(a.FillStyle & 0xFF))
			{
				case FillStyle.Solid: return new SolidBrush(fc);
				case FillStyle.Transparent: return null;
				case FillStyle.Horizontal: return new HatchBrush(HatchStyle.Horizontal, fc, bc);
				case FillStyle.Vertical: return new HatchBrush(HatchStyle.Vertical, fc, bc);
				case FillStyle.FDiagonal: return new HatchBrush(HatchStyle.ForwardDiagonal, fc, bc);
				case FillStyle.BDiagonal: return new HatchBrush(HatchStyle.BackwardDiagonal, fc, bc);
				case FillStyle.Cross: return new HatchBrush(HatchStyle.Cross, fc, bc);
				case FillStyle.DiagCross: return new HatchBrush(HatchStyle.DiagonalCross, fc, bc);
				case FillStyle.Pattern: return m_pPattern != null ? (Brush)new TextureBrush(m_pPattern) : new SolidBrush(fc);
				case FillStyle.Gradient:
					if (r.Width <= 0 || r.Height <= 0) return new SolidBrush(fc);
					return new LinearGradientBrush(r, fc, Module1.ToColor(a.BackColor), 0f);
			}
			return new SolidBrush(fc);
		}

		public void DrawObject(Graphics g, MDObj o)
		{
			if ((o.Status & MDObj.stVisible) == 0 && m_pW->ShowNotVisible == 0) return;
			if (o.A != null && o.A.DrawMode == (int)WELRONEX.MetaDraw.DrawMode.Nop) return;
			GraphicsState gs = g.Save();
			Matrix m = ViewMatrix();
			float scale = m.Elements[0];
			MDAttr a = o.A ?? m_aDefault;
			if (a.Rotation != 0)
			{
				Point c = o.Centre;
				m.RotateAt(-a.Rotation, new PointF(c.X, c.Y));
			}
			if (a.Shadow != 0 && !o.IsContainer)
			{
				int alpha = a.Shadow == (int)ObjShadow.Light ? 96 : a.Shadow == (int)ObjShadow.Normal ? 176 : 255;
				Matrix ms = m.Clone();
				ms.Translate(a.ShadowX / scale, a.ShadowY / m.Elements[3], MatrixOrder.Append);
				g.MultiplyTransform(ms);
				DrawShape(g, o, a, scale, Color.FromArgb(alpha, Module1.ToColor(a.ShadowColor)));
				g.Restore(gs);
				gs = g.Save();
			}
			g.MultiplyTransform(m);
			if (o.IsContainer)
			{
				g.Restore(gs);
				if (m_pW->OpenDraw == OpenDrawStyle.Full || o == m_pOpen) foreach (MDObj c in o.Items) DrawObject(g, c);
				else
				{
					gs = g.Save();
					g.MultiplyTransform(m);
					Rectangle r = o.Rect;
					if (m_pW->OpenDraw == OpenDrawStyle.Hatched)
						using (HatchBrush hb = new HatchBrush(HatchStyle.ForwardDiagonal, Color.Gray, Color.Transparent)) g.FillRectangle(hb, r);
					using (Pen p = new Pen(Color.Gray, 1 / scale)) g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
				}
			}
			else DrawShape(g, o, a, scale, null);
			g.Restore(gs);
		}

		private void DrawShape(Graphics g, MDObj o, MDAttr a, float scale, Color? over)
		{
			Rectangle r = o.Rect;
			ObjectTypes t = (ObjectTypes)o.Type;
			GraphicsPath path = new GraphicsPath();
			bool closed = true;
			switch (t)
			{
				case ObjectTypes.Line:
				case ObjectTypes.DimLine:
					path.AddLine(o.L, o.T, o.R, o.B);
					closed = false;
					break;
				case ObjectTypes.Rectangle:
				case ObjectTypes.FloodFill:
					path.AddRectangle(r);
					break;
				case ObjectTypes.RoundRect:
					int d = Math.Max(1, Math.Min(r.Width, r.Height) / 4);
					if (r.Width < 2 || r.Height < 2) path.AddRectangle(r);
					else
					{
						path.AddArc(r.X, r.Y, d, d, 180, 90);
						path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
						path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
						path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
						path.CloseFigure();
					}
					break;
				case ObjectTypes.Ellipse:
					path.AddEllipse(r);
					break;
				case ObjectTypes.Arc:
				case ObjectTypes.Pie:
				case ObjectTypes.Chord:
					if (r.Width < 1 || r.Height < 1 || o.Pts.Count < 2) break;
					float a1 = Angle(r, o.Pts[0]), sweep = Angle(r, o.Pts[1]) - a1;
					while (sweep >= 0) sweep -= 360;
					if (t == ObjectTypes.Pie) path.AddPie(r, a1, sweep);
					else path.AddArc(r, a1, sweep);
					if (t == ObjectTypes.Chord) path.CloseFigure();
					closed = t != ObjectTypes.Arc;
					break;
				case ObjectTypes.Polyline:
				case ObjectTypes.Bezier:
					if (o.Pts.Count < 2) break;
					if (t == ObjectTypes.Bezier && (o.Pts.Count - 1) % 3 == 0) path.AddBeziers(o.Pts.ToArray());
					else path.AddLines(o.Pts.ToArray());
					closed = (a.LineStyle & (int)LineStyle.fClosed) != 0;
					if (closed) path.CloseFigure();
					break;
				case ObjectTypes.Text:
					DrawText(g, o, a, scale, over);
					return;
				case ObjectTypes.Link:
				case ObjectTypes.PolyLink:
					DrawLink(g, o, a, scale, over);
					return;
				case ObjectTypes.Bitmap:
				case ObjectTypes.Image:
				case ObjectTypes.Picture:
				case ObjectTypes.SolidPicture:
					if (over != null) path.AddRectangle(r);
					else if (o.Picture != null)
					{
						g.DrawImage(o.Picture, r);
						return;
					}
					else path.AddRectangle(r);
					break;
				default:
					if (o.Pts.Count < 3) path.AddRectangle(r);
					else path.AddPolygon(o.Pts.ToArray());
					break;
			}
			if (closed || (a.FillStyle & (int)FillStyle.Filled) != 0)
				using (Brush b = MakeBrush(a, r, over)) if (b != null) g.FillPath(b, path);
			using (Pen p = MakePen(a, scale, over))
			{
				if (p != null)
				{
					if (t == ObjectTypes.DimLine) p.SetLineCap(LineCap.ArrowAnchor, LineCap.ArrowAnchor, DashCap.Flat);
					g.DrawPath(p, path);
				}
			}
			if (t == ObjectTypes.DimLine && over == null)
			{
				double len = Math.Sqrt((double)(o.R - o.L) * (o.R - o.L) + (double)(o.B - o.T) * (o.B - o.T));
				using (Font f = MakeFont(a, scale)) using (Brush b = new SolidBrush(Module1.ToColor(a.TextColor)))
					g.DrawString(Math.Round(len).ToString(), f, b, (o.L + o.R) / 2f, (o.T + o.B) / 2f, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far });
			}
			path.Dispose();
		}

		private static float Angle(Rectangle r, Point p)
		{
			return (float)(Math.Atan2((p.Y - (r.Top + r.Height / 2.0)) * r.Width, (p.X - (r.Left + r.Width / 2.0)) * r.Height) * 180 / Math.PI);
		}

		private Font MakeFont(MDAttr a, float scale)
		{
			FontStyle fs = (a.Bold != 0 ? FontStyle.Bold : 0) | (a.Italic != 0 ? FontStyle.Italic : 0) | (a.Strike != 0 ? FontStyle.Strikeout : 0) | (a.Under != 0 ? FontStyle.Underline : 0);
			float size = Math.Max(a.FontSize, 1) * 96 / 72 * Zoom / scale;
			try
			{
				return new Font(a.FontName, size, fs, GraphicsUnit.Pixel, (byte)a.CharSet);
			}
			catch (ArgumentException)
			{
				return new Font(FontFamily.GenericSansSerif, size, fs, GraphicsUnit.Pixel);
			}
		}

		private void DrawText(Graphics g, MDObj o, MDAttr a, float scale, Color? over)
		{
			Rectangle r = o.Rect;
			StringFormat sf = new StringFormat();
			sf.Alignment = (StringAlignment)Math.Min(a.HAlign, 2);
			sf.LineAlignment = a.VAlign >= (int)TextVAlign.Bottom ? StringAlignment.Far : (StringAlignment)a.VAlign;
			if (a.TextStyle == (int)TextStyle.Standard || a.TextStyle == (int)TextStyle.Multiline) sf.FormatFlags |= StringFormatFlags.NoWrap;
			if (a.TextStyle == (int)TextStyle.Boxed)
				using (Brush bb = new SolidBrush(over ?? Color.White)) g.FillRectangle(bb, r);
			else if (a.BackStyle == (int)BackStyle.Opaque)
				using (Brush bb = new SolidBrush(over ?? Module1.ToColor(a.BackColor))) g.FillRectangle(bb, r);
			string s = a.TextStyle == (int)TextStyle.Standard ? o.Text.Replace("\r", "").Replace("\n", " ") : o.Text;
			using (Font f = MakeFont(a, scale))
			using (Brush b = new SolidBrush(over ?? RasterOp(a.DrawMode, Module1.ToColor(a.TextColor))))
			{
				if (a.FontWidth > 0)
				{
					Point c = o.Centre;
					g.TranslateTransform(c.X, c.Y);
					g.ScaleTransform(a.FontWidth / a.FontSize * 2, 1);
					g.TranslateTransform(-c.X, -c.Y);
				}
				if (a.FontOrient != 0)
				{
					Point c = o.Centre;
					g.TranslateTransform(c.X, c.Y);
					g.RotateTransform(-a.FontOrient);
					g.TranslateTransform(-c.X, -c.Y);
				}
				g.DrawString(s, f, b, r, sf);
			}
		}

		private void DrawLink(Graphics g, MDObj o, MDAttr a, float scale, Color? over)
		{
			List<Point> pts = Route(o);
			if (pts.Count < 2) return;
			using (Pen p = MakePen(a, scale, over))
			{
				if (p == null) return;
				g.DrawLines(p, pts.ToArray());
				for (int end = 0; end < 2; end++)
				{
					Point tip = end == 0 ? pts[0] : pts[pts.Count - 1], from = end == 0 ? pts[1] : pts[pts.Count - 2];
					DrawEnd(g, a, end, tip, from, scale, over);
				}
			}
		}

		// A link end's shape, its size given in pixels, pointing from 'from' to 'tip'.
		private void DrawEnd(Graphics g, MDAttr a, int end, Point tip, Point from, float scale, Color? over)
		{
			LinkStyle st = (LinkStyle)a.LinkStyle[end];
			if (st == LinkStyle.None) return;
			float w = a.LinkWidth[end] / scale / 2, len = a.LinkLength[end] / scale;
			if ((a.LinkFlags[end] & (int)LinkFlags.Short) != 0) len /= 2;
			double ang = Math.Atan2(tip.Y - from.Y, tip.X - from.X);
			if ((a.LinkFlags[end] & (int)LinkFlags.Inverted) != 0) ang += Math.PI;
			float cx = (float)Math.Cos(ang), cy = (float)Math.Sin(ang);
			Func<float, float, PointF> at = (along, across) => new PointF(tip.X - cx * along - cy * across, tip.Y - cy * along + cx * across);
			PointF[] shape;
			bool fill = (a.LinkFlags[end] & (int)LinkFlags.Filled) != 0;
			switch (st)
			{
				case LinkStyle.OpenArrow: shape = new[] { at(len, w), at(0, 0), at(len, -w) }; break;
				case LinkStyle.StealthArrow: shape = new[] { at(len, w), at(0, 0), at(len, -w), at(len * 0.6f, 0) }; fill = true; break;
				case LinkStyle.FillArrow: shape = new[] { at(len, w), at(0, 0), at(len, -w) }; fill = true; break;
				case LinkStyle.PerLine: shape = new[] { at(0, w), at(0, -w) }; break;
				case LinkStyle.PerArrow: shape = new[] { at(len, w), at(0, 0), at(len, -w), at(len, 0), at(0, w), at(0, -w) }; break;
				case LinkStyle.Cross: shape = new[] { at(len, w), at(0, -w), at(len / 2, 0), at(len, -w), at(0, w) }; break;
				case LinkStyle.Diamond: shape = new[] { at(0, 0), at(len / 2, w), at(len, 0), at(len / 2, -w) }; break;
				case LinkStyle.Rectangle: shape = new[] { at(0, w), at(len, w), at(len, -w), at(0, -w) }; break;
				case LinkStyle.Octagon:
				case LinkStyle.Ellipse:
					PointF c = at(len / 2, 0);
					RectangleF re = new RectangleF(c.X - len / 2, c.Y - w, len, 2 * w);
					using (Brush b = new SolidBrush(over ?? Module1.ToColor(a.LinkColor[end]))) if (fill) g.FillEllipse(b, re);
					using (Pen p = new Pen(over ?? Module1.ToColor(a.LinkColor[end]), 1 / scale)) g.DrawEllipse(p, re);
					return;
				default: return;
			}
			Color col = over ?? Module1.ToColor(a.LinkColor[end]);
			using (Pen p = new Pen(col, 1 / scale))
			{
				if (fill && shape.Length > 2) using (Brush b = new SolidBrush(col)) g.FillPolygon(b, shape);
				if (st == LinkStyle.Diamond || st == LinkStyle.Rectangle || st == LinkStyle.FillArrow || st == LinkStyle.StealthArrow) g.DrawPolygon(p, shape);
				else g.DrawLines(p, shape);
			}
		}

		// The picture drawn into a device: the whole view, or ExportLeft/Top/Width/Height.
		public void Export(Graphics g)
		{
			ExportState st = ExportState.Start;
			if (m_pSink != null) m_pSink._Export(0, ref st);
			Rectangle rc = Rectangle.Round(PictureRect());
			GraphicsState gs = g.Save();
			if ((m_pW->ExportOptions & ExportFlags.ExportRect) != 0)
			{
				g.TranslateTransform(m_pW->ExportLeft - rc.X, m_pW->ExportTop - rc.Y);
				if (rc.Width > 0 && rc.Height > 0) g.ScaleTransform((float)m_pW->ExportWidth / rc.Width, (float)m_pW->ExportHeight / rc.Height);
			}
			Draw(g, m_pCtl == null ? rc : Rectangle.Union(rc, m_pCtl.ClientRectangle), true);
			g.Restore(gs);
			st = ExportState.Finish;
			if (m_pSink != null) m_pSink._Export(0, ref st);
		}

		// A container's objects drawn into a bitmap at their pixel size.
		public Bitmap RenderBitmap(MDObj cont, Color back)
		{
			Rectangle r = Rectangle.Round(PictureRect());
			Bitmap b = new Bitmap(Math.Max(1, r.Width), Math.Max(1, r.Height));
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(back);
				g.TranslateTransform(-r.X, -r.Y);
				foreach (MDObj o in cont.Items) DrawObject(g, o);
			}
			return b;
		}
	}
}
