// Stand-in for the native MetaDraw engine's picture handling: its own picture format,
// a plain DXF reader and writer, images, icons and metafiles through System.Drawing,
// loading into and saving from each picture source, the clipboard and image map areas.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WELRONEX.MetaDraw
{
	internal unsafe partial struct TMObject
	{
		// A detached copy of an engine picture, with its frame: its owner frees it.
		public static TMObject* Copy(TMObject* p)
		{
			MDObj o = p == null ? null : MDEngine.Lookup(p->m_uId);
			if (o == null) return null;
			MDObj c = o.Clone();
			if (o.Owner != null) o.Owner.Frame(c);
			c.Owner = null;
			return MDEngine.Alloc(c);
		}

		public static void Delete(TMObject* p)
		{
			MDEngine.FreeObject(p);
		}
	}

	internal partial class MDObj
	{
		public MDEngine Owner;
		public Rectangle Frame;
		public Size Orig;
		public bool Dxf;
	}

	internal static unsafe partial class Module1
	{
		public struct MapArea
		{
			public string Shape, Coords, URL, Alt;
		}

		private static readonly byte[] s_Magic = Encoding.ASCII.GetBytes("MDPW");
		private const string ClipFormat = "WELRONEX.MetaDraw.Picture";

		public static bool IsMetaDraw(byte[] head)
		{
			return head.Length >= 4 && head[0] == s_Magic[0] && head[1] == s_Magic[1] && head[2] == s_Magic[2] && head[3] == s_Magic[3];
		}

		/*
		 * The MetaDraw format: the frame, then every object with all it has
		 */

		public static void WriteMetaDraw(TMObject* p, Stream s)
		{
			MDObj o = p == null ? null : MDEngine.Lookup(p->m_uId);
			if (o == null) MDEngine.Fail(MDEngine.errArgument, "No picture data");
			WriteMetaDraw(o, s);
		}

		public static void WriteMetaDraw(MDObj root, Stream s)
		{
			BinaryWriter w = new BinaryWriter(s, Encoding.UTF8);
			w.Write(s_Magic);
			w.Write(2);
			w.Write(root.Frame.X); w.Write(root.Frame.Y); w.Write(root.Frame.Width); w.Write(root.Frame.Height);
			w.Write(root.Orig.Width); w.Write(root.Orig.Height);
			WriteObj(w, root);
			w.Flush();
		}

		private static void WriteObj(BinaryWriter w, MDObj o)
		{
			foreach (int v in new[] { o.Type, o.Handle, o.L, o.T, o.R, o.B, o.Status, o.Resolution, o.LinkSrc, o.LinkDst, o.LinkLabel, o.LinkType }) w.Write(v);
			w.Write(o.Text); w.Write(o.URL); w.Write(o.Tag);
			w.Write(o.Tags.Count);
			foreach (string t in o.Tags) w.Write(t);
			w.Write(o.Pts.Count);
			foreach (Point p in o.Pts) { w.Write(p.X); w.Write(p.Y); }
			w.Write(o.A != null);
			if (o.A != null)
			{
				MDAttr a = o.A;
				foreach (int v in new[] { a.DrawMode, a.BackStyle, a.LineStyle, a.FillStyle, a.Bold, a.Italic, a.Strike, a.Under, a.CharSet, a.HAlign, a.VAlign, a.TextStyle, a.Shadow, a.ShadowX, a.ShadowY }) w.Write(v);
				foreach (uint v in new[] { a.BackColor, a.LineColor, a.FillColor, a.TextColor, a.ShadowColor }) w.Write(v);
				foreach (float v in new[] { a.LineWidth, a.FontOrient, a.FontSize, a.FontWidth, a.Rotation }) w.Write(v);
				w.Write(a.FontName);
				for (int i = 0; i < 3; i++) { w.Write(a.LinkStyle[i]); w.Write(a.LinkWidth[i]); w.Write(a.LinkLength[i]); w.Write(a.LinkFlags[i]); w.Write(a.LinkColor[i]); }
			}
			byte[] pic = null;
			if (o.Picture != null)
				using (MemoryStream m = new MemoryStream()) { o.Picture.Save(m, ImageFormat.Png); pic = m.ToArray(); }
			w.Write(pic == null ? -1 : pic.Length);
			if (pic != null) w.Write(pic);
			w.Write(o.Items.Count);
			foreach (MDObj c in o.Items) WriteObj(w, c);
		}

		public static TMObject* ReadMetaDraw(Stream s)
		{
			return MDEngine.Alloc(ReadMetaDrawObj(s));
		}

		public static MDObj ReadMetaDrawObj(Stream s)
		{
			try
			{
				BinaryReader r = new BinaryReader(s, Encoding.UTF8);
				if (!IsMetaDraw(r.ReadBytes(4)) || r.ReadInt32() != 2) MDEngine.Fail(MDEngine.errFormat, "Not a MetaDraw picture");
				Rectangle f = new Rectangle(r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
				Size orig = new Size(r.ReadInt32(), r.ReadInt32());
				MDObj root = ReadObj(r, null);
				root.Frame = f;
				root.Orig = orig;
				return root;
			}
			catch (EndOfStreamException)
			{
				MDEngine.Fail(MDEngine.errFormat, "The MetaDraw picture is cut short");
				return null;
			}
		}

		private static MDObj ReadObj(BinaryReader r, MDObj parent)
		{
			MDObj o = new MDObj { Parent = parent };
			o.Type = r.ReadInt32(); o.Handle = r.ReadInt32(); o.L = r.ReadInt32(); o.T = r.ReadInt32(); o.R = r.ReadInt32(); o.B = r.ReadInt32();
			o.Status = r.ReadInt32(); o.Resolution = r.ReadInt32(); o.LinkSrc = r.ReadInt32(); o.LinkDst = r.ReadInt32(); o.LinkLabel = r.ReadInt32(); o.LinkType = r.ReadInt32();
			o.Text = r.ReadString(); o.URL = r.ReadString(); o.Tag = r.ReadString();
			for (int n = r.ReadInt32(); n > 0; n--) o.Tags.Add(r.ReadString());
			for (int n = r.ReadInt32(); n > 0; n--) o.Pts.Add(new Point(r.ReadInt32(), r.ReadInt32()));
			if (r.ReadBoolean())
			{
				MDAttr a = o.A = new MDAttr();
				a.DrawMode = r.ReadInt32(); a.BackStyle = r.ReadInt32(); a.LineStyle = r.ReadInt32(); a.FillStyle = r.ReadInt32();
				a.Bold = r.ReadInt32(); a.Italic = r.ReadInt32(); a.Strike = r.ReadInt32(); a.Under = r.ReadInt32(); a.CharSet = r.ReadInt32();
				a.HAlign = r.ReadInt32(); a.VAlign = r.ReadInt32(); a.TextStyle = r.ReadInt32(); a.Shadow = r.ReadInt32(); a.ShadowX = r.ReadInt32(); a.ShadowY = r.ReadInt32();
				a.BackColor = r.ReadUInt32(); a.LineColor = r.ReadUInt32(); a.FillColor = r.ReadUInt32(); a.TextColor = r.ReadUInt32(); a.ShadowColor = r.ReadUInt32();
				a.LineWidth = r.ReadSingle(); a.FontOrient = r.ReadSingle(); a.FontSize = r.ReadSingle(); a.FontWidth = r.ReadSingle(); a.Rotation = r.ReadSingle();
				a.FontName = r.ReadString();
				for (int i = 0; i < 3; i++) { a.LinkStyle[i] = r.ReadInt32(); a.LinkWidth[i] = r.ReadSingle(); a.LinkLength[i] = r.ReadSingle(); a.LinkFlags[i] = r.ReadInt32(); a.LinkColor[i] = r.ReadUInt32(); }
			}
			int len = r.ReadInt32();
			if (len >= 0) o.Picture = Image.FromStream(new MemoryStream(r.ReadBytes(len)));
			for (int n = r.ReadInt32(); n > 0; n--) o.Items.Add(ReadObj(r, o));
			return o;
		}

		/*
		 * DXF: LINE, LWPOLYLINE, CIRCLE, ARC, ELLIPSE and TEXT entities
		 */

		public static bool IsDXF(Stream s)
		{
			long pos = s.Position;
			string head = new StreamReader(s, Encoding.ASCII, false, 256, true).ReadLine();
			s.Position = pos;
			return head != null && head.Trim() == "0";
		}

		private static List<KeyValuePair<int, string>> DxfPairs(Stream s)
		{
			List<KeyValuePair<int, string>> l = new List<KeyValuePair<int, string>>();
			StreamReader r = new StreamReader(s, Encoding.ASCII);
			string code, value;
			while ((code = r.ReadLine()) != null && (value = r.ReadLine()) != null)
			{
				int c;
				if (!int.TryParse(code.Trim(), out c)) MDEngine.Fail(MDEngine.errFormat, "Not a DXF file");
				l.Add(new KeyValuePair<int, string>(c, value.Trim()));
			}
			return l;
		}

		private static double ParseDouble(string s)
		{
			return double.Parse(s, CultureInfo.InvariantCulture);
		}

		// Reads the entities in DXF units, Y up; loading them scales and turns them.
		public static TMObject* ReadDXF(Stream s)
		{
			List<KeyValuePair<int, string>> pairs = DxfPairs(s);
			MDObj root = new MDObj { Type = (int)ObjectTypes.Container, Dxf = true };
			double x0 = double.NaN, y0 = 0, x1 = 0, y1 = 0;
			string var = null;
			for (int i = 0; i < pairs.Count; i++)
			{
				KeyValuePair<int, string> p = pairs[i];
				if (p.Key == 9) var = p.Value;
				if (var == "$EXTMIN" && p.Key == 10) x0 = ParseDouble(p.Value);
				if (var == "$EXTMIN" && p.Key == 20) y0 = ParseDouble(p.Value);
				if (var == "$EXTMAX" && p.Key == 10) x1 = ParseDouble(p.Value);
				if (var == "$EXTMAX" && p.Key == 20) y1 = ParseDouble(p.Value);
				if (p.Key != 0 || i + 1 >= pairs.Count) continue;
				int j = i + 1;
				Dictionary<int, List<string>> g = new Dictionary<int, List<string>>();
				for (; j < pairs.Count && pairs[j].Key != 0; j++)
				{
					if (!g.ContainsKey(pairs[j].Key)) g[pairs[j].Key] = new List<string>();
					g[pairs[j].Key].Add(pairs[j].Value);
				}
				MDObj o = DxfEntity(p.Value, g);
				if (o != null) { o.Parent = root; root.Items.Add(o); }
			}
			if (!double.IsNaN(x0) && x1 > x0 && y1 > y0) root.Frame = Rectangle.FromLTRB((int)Math.Floor(x0), (int)Math.Floor(y0), (int)Math.Ceiling(x1), (int)Math.Ceiling(y1));
			else if (root.Items.Count > 0) { root.Fit(); root.Frame = root.Rect; }
			else root.Frame = new Rectangle(0, 0, 1000, 1000);
			return MDEngine.Alloc(root);
		}

		private static MDObj DxfEntity(string name, Dictionary<int, List<string>> g)
		{
			Func<int, double> v = c => g.ContainsKey(c) ? ParseDouble(g[c][0]) : 0;
			Func<double, int> r = x => (int)Math.Round(x);
			MDObj o = new MDObj { A = new MDAttr { FillStyle = (int)FillStyle.Transparent } };
			if (g.ContainsKey(420)) o.A.LineColor = o.A.TextColor = Swap(uint.Parse(g[420][0], CultureInfo.InvariantCulture));
			double cx = v(10), cy = v(20);
			switch (name)
			{
				case "LINE":
					o.Type = (int)ObjectTypes.Line;
					o.L = r(cx); o.T = r(cy); o.R = r(v(11)); o.B = r(v(21));
					return o;
				case "LWPOLYLINE":
					if (!g.ContainsKey(10) || !g.ContainsKey(20)) return null;
					for (int i = 0; i < Math.Min(g[10].Count, g[20].Count); i++) o.Pts.Add(new Point(r(ParseDouble(g[10][i])), r(ParseDouble(g[20][i]))));
					bool closed = ((int)v(70) & 1) != 0;
					o.Type = closed ? (int)ObjectTypes.Polygon : (int)ObjectTypes.Polyline;
					o.FitPoints();
					if (closed && o.Pts.Count == 4 && IsBox(o.Pts)) { o.Type = (int)ObjectTypes.Rectangle; o.Pts.Clear(); }
					if (closed) o.A.FillStyle = (int)FillStyle.Solid;
					return o;
				case "CIRCLE":
				case "ARC":
					double rad = v(40);
					o.Type = name == "CIRCLE" ? (int)ObjectTypes.Ellipse : (int)ObjectTypes.Arc;
					o.L = r(cx - rad); o.T = r(cy - rad); o.R = r(cx + rad); o.B = r(cy + rad);
					if (name == "ARC")
						foreach (double a in new[] { v(50), v(51) }) o.Pts.Add(new Point(r(cx + rad * Math.Cos(a * Math.PI / 180)), r(cy + rad * Math.Sin(a * Math.PI / 180))));
					else o.A.FillStyle = (int)FillStyle.Solid;
					return o;
				case "ELLIPSE":
					double mx = v(11), my = v(21), ratio = v(40), major = Math.Sqrt(mx * mx + my * my);
					bool horz = Math.Abs(mx) >= Math.Abs(my);
					double hw = horz ? major : major * ratio, hh = horz ? major * ratio : major;
					o.Type = (int)ObjectTypes.Ellipse;
					o.L = r(cx - hw); o.T = r(cy - hh); o.R = r(cx + hw); o.B = r(cy + hh);
					o.A.FillStyle = (int)FillStyle.Solid;
					return o;
				case "TEXT":
				case "MTEXT":
					double h = v(40);
					o.Type = (int)ObjectTypes.Text;
					o.Text = g.ContainsKey(1) ? g[1][0] : "";
					o.L = r(cx); o.T = r(cy + h); o.R = r(cx + h * Math.Max(1, o.Text.Length) * 0.6); o.B = r(cy);
					o.A.FontSize = (float)h;
					return o;
			}
			return null;
		}

		private static bool IsBox(List<Point> p)
		{
			for (int i = 0; i < 4; i++)
			{
				Point a = p[i], b = p[(i + 1) % 4];
				if (a.X != b.X && a.Y != b.Y) return false;
			}
			return true;
		}

		private static uint Swap(uint c)
		{
			return ((c & 0xFF) << 16) | (c & 0xFF00) | ((c >> 16) & 0xFF);
		}

		public static void WriteDXF(MDObj root, Stream s, PictureFlags opt)
		{
			Rectangle f = root.Frame;
			if ((opt & PictureFlags.DXFDefaultLimits) != 0) f = new Rectangle(0, 0, 12, 9);
			bool inv = (opt & PictureFlags.InvertDXF) != 0;
			int top = root.Frame.Top, bottom = root.Frame.Bottom;
			Func<int, int> y = v => inv ? top + bottom - v : v;
			StringBuilder sb = new StringBuilder();
			Action<int, object> put = (c, v) => sb.Append(c).Append("\r\n").Append(Convert.ToString(v, CultureInfo.InvariantCulture)).Append("\r\n");
			put(0, "SECTION"); put(2, "HEADER");
			put(9, "$ACADVER"); put(1, (opt & PictureFlags.DXFVersion14) != 0 ? "AC1014" : "AC1015");
			put(9, "$EXTMIN"); put(10, f.Left); put(20, f.Top);
			put(9, "$EXTMAX"); put(10, f.Right); put(20, f.Bottom);
			put(9, "$LIMMIN"); put(10, f.Left); put(20, f.Top);
			put(9, "$LIMMAX"); put(10, f.Right); put(20, f.Bottom);
			put(0, "ENDSEC"); put(0, "SECTION"); put(2, "ENTITIES");
			foreach (MDObj o in root.All())
			{
				if (o.IsContainer || ((opt & PictureFlags.HideInvisible) != 0 && (o.Status & MDObj.stVisible) == 0)) continue;
				Rectangle r = o.Rect;
				MDAttr a = o.A ?? new MDAttr();
				Action<string> head = n => { put(0, n); put(8, "0"); put(420, Swap(o.Type == (int)ObjectTypes.Text ? a.TextColor : a.LineColor)); };
				switch ((ObjectTypes)o.Type)
				{
					case ObjectTypes.Line:
					case ObjectTypes.DimLine:
					case ObjectTypes.Link:
						head("LINE"); put(10, o.L); put(20, y(o.T)); put(11, o.R); put(21, y(o.B));
						break;
					case ObjectTypes.Ellipse:
						head("ELLIPSE"); put(10, (r.Left + r.Right) / 2.0); put(20, y(r.Top) / 2.0 + y(r.Bottom) / 2.0);
						bool horz = r.Width >= r.Height;
						put(11, horz ? r.Width / 2.0 : 0); put(21, horz ? 0 : r.Height / 2.0);
						put(40, horz ? (r.Width == 0 ? 1 : (double)r.Height / r.Width) : (double)r.Width / r.Height); put(41, 0); put(42, 2 * Math.PI);
						break;
					case ObjectTypes.Arc:
						if (o.Pts.Count < 2) break;
						double cx = (r.Left + r.Right) / 2.0, cy = (r.Top + r.Bottom) / 2.0;
						Func<Point, double> ang = p => Math.Atan2(y(p.Y) - (y(r.Top) + y(r.Bottom)) / 2.0, p.X - cx) * 180 / Math.PI;
						head("ARC"); put(10, cx); put(20, (y(r.Top) + y(r.Bottom)) / 2.0); put(40, r.Width / 2.0); put(50, ang(o.Pts[inv ? 0 : 1])); put(51, ang(o.Pts[inv ? 1 : 0]));
						break;
					case ObjectTypes.Text:
						int h = Math.Max(1, (int)Math.Round(a.FontSize * 20.0 * root.Frame.Height / Math.Max(1, root.Orig.Height)));
						head("TEXT"); put(10, r.Left); put(20, y(r.Top + h)); put(40, h); put(1, o.Text);
						break;
					default:
						List<Point> pts = o.Pts.Count >= 2 ? o.Pts : new List<Point> { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };
						bool closed = o.Pts.Count < 2 || o.Type == (int)ObjectTypes.Polygon || o.Type >= (int)ObjectTypes.Triangle || (a.LineStyle & (int)LineStyle.fClosed) != 0;
						head("LWPOLYLINE"); put(90, pts.Count); put(70, closed ? 1 : 0);
						foreach (Point p in pts) { put(10, p.X); put(20, y(p.Y)); }
						break;
				}
			}
			put(0, "ENDSEC"); put(0, "EOF");
			byte[] b = Encoding.ASCII.GetBytes(sb.ToString());
			s.Write(b, 0, b.Length);
		}

		/*
		 * Bitmaps, icons and metafiles of the picture
		 */

		public static Bitmap RenderMetaDraw(TMObject* p)
		{
			MDObj o = p == null ? null : MDEngine.Lookup(p->m_uId);
			if (o == null) return null;
			CMDrawWrapper* w = CMDrawWrapper.New();
			try
			{
				MDEngine e = E(w);
				e.LoadData(o.Clone(), (int)PictureSource.Picture);
				return e.RenderPicture(false);
			}
			finally
			{
				CMDrawWrapper.Delete(w);
			}
		}

		private static void WriteIcon(Bitmap b, Stream s)
		{
			int w = Math.Min(b.Width, 128), h = Math.Min(b.Height, 128);
			using (Bitmap ico = new Bitmap(b, w, h))
			{
				BinaryWriter o = new BinaryWriter(s);
				int mask = ((w + 31) / 32) * 4 * h, size = 40 + w * h * 4 + mask;
				o.Write((short)0); o.Write((short)1); o.Write((short)1);
				o.Write((byte)(w & 0xFF)); o.Write((byte)(h & 0xFF)); o.Write((byte)0); o.Write((byte)0);
				o.Write((short)1); o.Write((short)32); o.Write(size); o.Write(22);
				o.Write(40); o.Write(w); o.Write(h * 2); o.Write((short)1); o.Write((short)32); o.Write(0); o.Write(w * h * 4 + mask); o.Write(0); o.Write(0); o.Write(0); o.Write(0);
				for (int yy = h - 1; yy >= 0; yy--)
					for (int x = 0; x < w; x++) o.Write(ico.GetPixel(x, yy).ToArgb());
				o.Write(new byte[mask]);
				o.Flush();
			}
		}

		private static void WriteMetafile(Bitmap b, Stream s, PictureType type)
		{
			try
			{
				using (Graphics rg = Graphics.FromImage(b))
				{
					IntPtr hdc = rg.GetHdc();
					try
					{
						using (Metafile mf = new Metafile(s, hdc, new Rectangle(0, 0, b.Width, b.Height), MetafileFrameUnit.Pixel, type == PictureType.Metafile ? EmfType.EmfOnly : EmfType.EmfPlusDual))
						using (Graphics g = Graphics.FromImage(mf)) g.DrawImage(b, 0, 0, b.Width, b.Height);
						if (s.CanSeek && s.Length == 0) MDEngine.Fail(MDEngine.errFormat, "Metafiles cannot be recorded on this platform");
					}
					finally
					{
						rg.ReleaseHdc(hdc);
					}
				}
			}
			catch (Exception e)
			{
				if (e is CMetaDrawException) throw;
				MDEngine.Fail(MDEngine.errFormat, "Metafiles cannot be recorded on this platform: " + e.Message);
			}
		}

		/*
		 * Loading into and saving from the picture sources
		 */

		// LoadPicture's engine part: engine data or an image into a picture source.
		public static int LoadPicture(TMetaDraw* p, TMObject* data, object image, int dst)
		{
			MDEngine e = E(p);
			MDObj o = data == null ? null : MDEngine.Lookup(data->m_uId);
			if (o != null)
			{
				o = o.Clone();
				if (o.Dxf) e.FromDXF(o);
				return e.LoadData(o, dst);
			}
			return e.LoadImage(image, dst);
		}

		// SavePicture's engine part: a picture source written in a picture type.
		public static void SavePicture(TMetaDraw* p, Stream s, int src, int type)
		{
			MDEngine e = E(p);
			MDObj root = e.SourceData(src);
			PictureType t = (PictureType)type;
			switch (t)
			{
				case PictureType.MetaDraw:
					WriteMetaDraw(root, s);
					return;
				case PictureType.DXF:
					WriteDXF(root, s, ((CMDrawWrapper*)p)->PictureOptions);
					return;
			}
			bool alpha = t == PictureType.PNG || t == PictureType.GIF || t == PictureType.TIFF || t == PictureType.Icon;
			Bitmap b = src == (int)PictureSource.Picture ? e.RenderPicture(alpha) : e.RenderData(root);
			using (b)
			{
				switch (t)
				{
					case PictureType.Bitmap: b.Save(s, ImageFormat.Bmp); break;
					case PictureType.JPEG: b.Save(s, ImageFormat.Jpeg); break;
					case PictureType.GIF: b.Save(s, ImageFormat.Gif); break;
					case PictureType.PNG: b.Save(s, ImageFormat.Png); break;
					case PictureType.TIFF: b.Save(s, ImageFormat.Tiff); break;
					case PictureType.Icon: WriteIcon(b, s); break;
					case PictureType.Metafile:
					case PictureType.EnhMetafile: WriteMetafile(b, s, t); break;
					default: MDEngine.Fail(MDEngine.errArgument, "Invalid picture type " + type); break;
				}
			}
		}

		/*
		 * Clipboard
		 */

		public static int CopyToClipboard(TMetaDraw* p, int mask, int src)
		{
			MDEngine e = E(p);
			MDObj root = e.SourceData(src);
			DataObject d = new DataObject();
			int done = 0;
			if ((mask & (int)ClipboardFormat.MetaDraw) != 0)
			{
				MemoryStream m = new MemoryStream();
				WriteMetaDraw(root, m);
				d.SetData(ClipFormat, false, m.ToArray());
				done |= (int)ClipboardFormat.MetaDraw;
			}
			if ((mask & ((int)ClipboardFormat.Bitmap | (int)ClipboardFormat.Dib)) != 0)
			{
				d.SetData(DataFormats.Bitmap, true, e.RenderData(root));
				done |= mask & ((int)ClipboardFormat.Bitmap | (int)ClipboardFormat.Dib);
			}
			if (done != 0) Clipboard.SetDataObject(d, true);
			return done;
		}

		public static int PasteFromClipboard(TMetaDraw* p, int mask, int dst)
		{
			MDEngine e = E(p);
			IDataObject d = Clipboard.GetDataObject();
			if (d == null) return 0;
			if ((mask & (int)ClipboardFormat.MetaDraw) != 0 && d.GetDataPresent(ClipFormat))
			{
				byte[] b = d.GetData(ClipFormat) as byte[];
				if (b != null)
				{
					e.PasteData(ReadMetaDrawObj(new MemoryStream(b)), dst);
					return (int)ClipboardFormat.MetaDraw;
				}
			}
			if ((mask & ((int)ClipboardFormat.Bitmap | (int)ClipboardFormat.Dib)) != 0 && d.GetDataPresent(DataFormats.Bitmap))
			{
				Image img = d.GetData(DataFormats.Bitmap) as Image;
				if (img != null)
				{
					e.PasteData(null, dst, img);
					return mask & (int)ClipboardFormat.Bitmap;
				}
			}
			return 0;
		}

		/*
		 * Image map areas
		 */

		public static List<MapArea> CreateImageMap(TMetaDraw* p, int src)
		{
			MDEngine e = E(p);
			MDObj root = e.SourceData(src);
			List<MapArea> l = new List<MapArea>();
			Rectangle f = root.Frame;
			double kx = (double)e.m_iXSize / MDEngine.TwipsPerPixel / f.Width, ky = (double)e.m_iYSize / MDEngine.TwipsPerPixel / f.Height;
			Func<int, int> px = x => (int)Math.Round((x - f.Left) * kx), py = y => (int)Math.Round((y - f.Top) * ky);
			foreach (MDObj o in root.All())
			{
				if (string.IsNullOrEmpty(o.URL) || (o.Status & MDObj.stVisible) == 0) continue;
				Rectangle r = o.Rect;
				MapArea a = new MapArea { URL = o.URL, Alt = o.Tags.Count > 0 ? o.Tags[0] : o.Tag };
				if (o.Type == (int)ObjectTypes.Ellipse && r.Width == r.Height)
				{
					a.Shape = "CIRCLE";
					a.Coords = px(r.Left + r.Width / 2) + "," + py(r.Top + r.Height / 2) + "," + (int)Math.Round(r.Width / 2 * kx);
				}
				else if (o.Pts.Count >= 3 && (o.Type == (int)ObjectTypes.Polygon || o.Type >= (int)ObjectTypes.Triangle))
				{
					a.Shape = "POLY";
					a.Coords = string.Join(",", o.Pts.ConvertAll(q => px(q.X) + "," + py(q.Y)).ToArray());
				}
				else
				{
					a.Shape = "RECT";
					a.Coords = px(r.Left) + "," + py(r.Top) + "," + px(r.Right) + "," + py(r.Bottom);
				}
				l.Add(a);
			}
			return l;
		}

		public static bool ReadImageMap(TMetaDraw* p, string shape, int[] c, string url, string alt, int dst)
		{
			MDEngine e = E(p);
			MDObj o;
			Func<int, int> lx = x => e.m_iPicLeft + (int)Math.Round((double)x * MDEngine.TwipsPerPixel * e.m_iPicWidth / e.m_iXSize);
			Func<int, int> ly = y => e.m_iPicTop + (int)Math.Round((double)y * MDEngine.TwipsPerPixel * e.m_iPicHeight / e.m_iYSize);
			if (shape.StartsWith("CIRC") && c.Length >= 3)
			{
				o = e.NewObject((int)ObjectTypes.Ellipse, e.m_aDefault);
				o.L = lx(c[0] - c[2]); o.T = ly(c[1] - c[2]); o.R = lx(c[0] + c[2]); o.B = ly(c[1] + c[2]);
			}
			else if (shape.StartsWith("POLY") && c.Length >= 6)
			{
				o = e.NewObject((int)ObjectTypes.Polygon, e.m_aDefault);
				o.Pts.Clear();
				for (int i = 0; i + 1 < c.Length; i += 2) o.Pts.Add(new Point(lx(c[i]), ly(c[i + 1])));
				o.FitPoints();
			}
			else if (c.Length >= 4)
			{
				o = e.NewObject((int)ObjectTypes.Rectangle, e.m_aDefault);
				o.L = lx(c[0]); o.T = ly(c[1]); o.R = lx(c[2]); o.B = ly(c[3]);
			}
			else return false;
			o.URL = url;
			if (!string.IsNullOrEmpty(alt)) o.Tags.Add(alt);
			o.Status |= (int)(ObjHotSpot.HotSpot | ObjHotSpot.Click | ObjHotSpot.WebURL);
			e.Add(o, dst == (int)PictureSource.PictureImage ? e.m_pImage : e.m_pOpen);
			e.Changed(ChangeType.Added);
			return true;
		}
	}

	internal unsafe partial class MDEngine
	{
		// The frame a picture of this engine carries with it.
		public void Frame(MDObj root)
		{
			root.Frame = new Rectangle(m_iPicLeft, m_iPicTop, m_iPicWidth, m_iPicHeight);
			root.Orig = new Size(m_iOrigW, m_iOrigH);
		}

		public Rectangle ClipRect()
		{
			TClipRect a = m_pW->Clip;
			if (a.Width <= 0 || a.Height <= 0) return new Rectangle(m_iPicLeft, m_iPicTop, m_iPicWidth, m_iPicHeight);
			int l = m_iPicLeft + (int)Math.Round((double)a.Left * m_iPicWidth / m_iXSize), t = m_iPicTop + (int)Math.Round((double)a.Top * m_iPicHeight / m_iYSize);
			return new Rectangle(l, t, (int)Math.Round((double)a.Width * m_iPicWidth / m_iXSize), (int)Math.Round((double)a.Height * m_iPicHeight / m_iYSize));
		}

		// A detached copy of a picture source, with the frame.
		public MDObj SourceData(int src)
		{
			MDObj root;
			switch ((PictureSource)src)
			{
				case PictureSource.Picture:
					root = m_pMain.Clone();
					break;
				case PictureSource.PictureImage:
					root = m_pImage.Clone();
					break;
				case PictureSource.PictureClip:
					root = new MDObj { Type = (int)ObjectTypes.Container };
					Rectangle clip = ClipRect();
					foreach (MDObj o in m_pOpen.Items) if (clip.Contains(o.Rect)) root.Items.Add(o.Clone());
					Frame(root);
					root.Frame = clip;
					return root;
				case PictureSource.ByCurrent:
					MDObj c = Cur;
					if (c == null) Fail(errHandle, "No current object");
					root = c.IsContainer ? c.Clone() : new MDObj { Type = (int)ObjectTypes.Container, Items = { c.Clone() } };
					break;
				default:
					Fail(errArgument, "Invalid picture source " + src);
					return null;
			}
			Frame(root);
			return root;
		}

		// Places DXF entities in logical units: scaled, and turned the right way up.
		public void FromDXF(MDObj root)
		{
			double k = m_pW->ScaleFactor == 0 ? 1 : m_pW->ScaleFactor;
			bool inv = (m_pW->PictureOptions & PictureFlags.InvertDXF) != 0;
			Rectangle f = root.Frame;
			Func<Point, Point> map = p => new Point((int)Math.Round(p.X * k), (int)Math.Round((inv ? f.Top + f.Bottom - p.Y : p.Y) * k));
			foreach (MDObj o in root.Items)
			{
				o.Transform(map);
				if (o.Type != (int)ObjectTypes.Line) Normalize(o);
				if (o.Type == (int)ObjectTypes.Arc && inv) o.Pts.Reverse();
				if (o.Type == (int)ObjectTypes.Text) o.A.FontSize = (float)(o.A.FontSize * k * m_iOrigH / Math.Max(1, f.Height * k) / 20);
			}
			root.Frame = new Rectangle((int)Math.Round(f.X * k), (int)Math.Round(f.Y * k), Math.Max(1, (int)Math.Round(f.Width * k)), Math.Max(1, (int)Math.Round(f.Height * k)));
			root.Dxf = false;
		}

		private void Adopt(MDObj root, MDObj into, bool renumber)
		{
			foreach (MDObj o in root.Items)
			{
				if (renumber || o.Handle <= (int)ObjHandle.Valid) Renumber(o);
				o.Parent = into;
				into.Items.Add(o);
			}
			foreach (MDObj o in into.All())
			{
				if (o.Handle <= (int)ObjHandle.Valid) o.Handle = m_iNextHandle++;
				m_iNextHandle = Math.Max(m_iNextHandle, o.Handle + 1);
			}
		}

		public int LoadData(MDObj root, int dst)
		{
			int n = root.Items.Count;
			switch ((PictureSource)dst)
			{
				case PictureSource.Picture:
					Record();
					m_pMain.Items.Clear();
					m_pOpen = m_pMain;
					m_iCurrent = (int)ObjHandle.CurrAttr;
					m_iNextHandle = (int)ObjHandle.Valid + 1;
					if (root.Frame.Width > 0 && root.Frame.Height > 0)
					{
						m_iPicLeft = root.Frame.X; m_iPicTop = root.Frame.Y; m_iPicWidth = root.Frame.Width; m_iPicHeight = root.Frame.Height;
					}
					if (root.Orig.Width > 0 && root.Orig.Height > 0) { m_iOrigW = root.Orig.Width; m_iOrigH = root.Orig.Height; }
					Adopt(root, m_pMain, false);
					Changed(ChangeType.Added);
					m_pW->PictureChanged = 0;
					return n;
				case PictureSource.PictureImage:
					m_pImage.Items.Clear();
					Adopt(root, m_pImage, true);
					return n;
				case PictureSource.PictureClip:
					PasteData(root, dst);
					return n;
			}
			return LoadImage(RenderData(root), dst);
		}

		// Adds a picture's objects: into the clip rectangle, or the open container.
		public void PasteData(MDObj root, int dst, Image img = null)
		{
			if (root == null)
			{
				LoadImage(img, dst == (int)PictureSource.PictureImage ? dst : (int)PictureSource.PictureClip);
				return;
			}
			if (dst == (int)PictureSource.PictureImage) { Adopt(root, m_pImage, true); return; }
			Record();
			Rectangle f = root.Frame, c = dst == (int)PictureSource.PictureClip ? ClipRect() : f;
			if (f.Width > 0 && f.Height > 0 && c != f)
			{
				Func<Point, Point> map = p => new Point(c.X + (int)Math.Round((double)(p.X - f.X) * c.Width / f.Width), c.Y + (int)Math.Round((double)(p.Y - f.Y) * c.Height / f.Height));
				foreach (MDObj o in root.Items) o.Transform(map);
			}
			Adopt(root, m_pOpen, true);
			if (root.Items.Count > 0) m_iCurrent = root.Items[root.Items.Count - 1].Handle;
			Changed(ChangeType.Added);
		}

		public int LoadImage(object image, int dst)
		{
			Image img = image as Image;
			switch ((PictureSource)dst)
			{
				case PictureSource.Picture:
				case PictureSource.PictureImage:
				case PictureSource.PictureClip:
					MDObj cont = dst == (int)PictureSource.PictureImage ? m_pImage : m_pMain;
					if (dst != (int)PictureSource.PictureClip)
					{
						if (cont == m_pMain) Record();
						cont.Items.Clear();
						if (cont == m_pMain) { m_pOpen = m_pMain; m_iCurrent = (int)ObjHandle.CurrAttr; }
					}
					if (img == null) { Changed(ChangeType.Deleted); return 0; }
					MDObj o = NewObject((int)ObjectTypes.Image, m_aDefault);
					Rectangle r = dst == (int)PictureSource.PictureClip ? ClipRect() : new Rectangle(m_iPicLeft, m_iPicTop, m_iPicWidth, m_iPicHeight);
					o.L = r.Left; o.T = r.Top; o.R = r.Right; o.B = r.Bottom;
					o.Picture = new Bitmap(img);
					Add(o, dst == (int)PictureSource.PictureClip ? m_pOpen : cont);
					Changed(ChangeType.Added);
					return 1;
				case PictureSource.BackPicture:
					m_pBack = img == null ? null : new Bitmap(img);
					break;
				case PictureSource.FillPattern:
					m_pPattern = img == null ? null : new Bitmap(img);
					break;
				case PictureSource.MouseCursor:
					m_pCursor = MakeCursor(image);
					UpdateCursor();
					break;
				case PictureSource.ByCurrent:
					MDObj c = Cur;
					if (c == null) Fail(errHandle, "No current object");
					Record();
					c.Picture = img == null ? null : new Bitmap(img);
					Changed(ChangeType.Changed);
					break;
				default:
					Fail(errArgument, "Invalid picture source " + dst);
					break;
			}
			Invalidate();
			return image == null ? 0 : 1;
		}

		private static Cursor MakeCursor(object image)
		{
			Icon icon = image as Icon;
			if (icon == null && image is Bitmap) icon = Icon.FromHandle(((Bitmap)image).GetHicon());
			if (icon == null) return null;
			try
			{
				MemoryStream m = new MemoryStream();
				icon.Save(m);
				m.Position = 0;
				return new Cursor(m);
			}
			catch (Exception)
			{
				return Cursors.Default;
			}
		}

		// The main picture as saved, at its pixel size: a type with transparency takes
		// PictureOptions' background flags, the others the background colour.
		public Bitmap RenderPicture(bool withBack)
		{
			PictureFlags opt = m_pW->PictureOptions;
			if (!withBack || (opt & PictureFlags.PicFullBack) == 0)
				return RenderBitmap(m_pMain, withBack && (opt & PictureFlags.PicBackground) == 0 ? Color.Transparent : Module1.ToColor((uint)m_pW->PicBackColor));
			Rectangle r = Rectangle.Round(PictureRect());
			Bitmap b = new Bitmap(Math.Max(1, r.Width), Math.Max(1, r.Height));
			using (Graphics g = Graphics.FromImage(b))
			{
				g.TranslateTransform(-r.X, -r.Y);
				Draw(g, r, true);
			}
			return b;
		}

		public Bitmap RenderData(MDObj root)
		{
			return RenderBitmap(root, Module1.ToColor((uint)m_pW->PicBackColor));
		}
	}
}
