/*
 * Adds the control's lifetime, sizing, picture, image-map and settings methods to MetaDraw,
 * working through the engine pointer m_pMDraw. The pointer is created in the constructor only when
 * license validation yields a MetaDrawLicense with a license object, and is freed once in Dispose;
 * the size, picture and image-map methods check it first and return 0, null or nothing without it.
 * Pictures and image maps are passed between .NET objects, streams or HTML and the engine through
 * Module1 calls, and settings are saved and loaded by reflection over the public properties marked
 * MDSerializable.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WELRONEX.MetaDraw
{
	public partial class MetaDraw
	{
		public unsafe MetaDraw()
		{
			m_mBorderStyle = BorderStyle.Fixed3D;

			// LicenseManager.Validate throws LicenseException when no license is granted; a
			// license of another type, or one with no license object, leaves m_pMDraw null without
			// an exception.
			using (MetaDrawLicense license = LicenseManager.Validate(typeof(MetaDraw), this) as MetaDrawLicense)
			{
				if ((license != null) && (license.GetLicenseObject() != null))
					m_pMDraw = CMDrawWrapper.New();
			}
		}

		internal unsafe bool Licensed
		{
			get
			{
				return m_pMDraw != null;
			}
		}

		protected override unsafe void Dispose(bool disposing)
		{
			// The pointer is cleared before Delete, so a second Dispose, or any later method call,
			// sees null.
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				m_pMDraw = null;
				CMDrawWrapper.Delete(pMDraw);
			}
			base.Dispose(disposing);
		}

		// Text names the current object's text, not a window caption (Mono's X11 needs one)
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Caption = cp.Caption ?? "";
				return cp;
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			raise_MouseWheel(this, e);
		}

		public unsafe float get_ClientWidth(ClientFlags flags)
		{
			return ClientSizeIn(flags, ClientSize.Width, true);
		}

		public unsafe float get_ClientHeight(ClientFlags flags)
		{
			return ClientSizeIn(flags, ClientSize.Height, false);
		}

		private unsafe float ClientSizeIn(ClientFlags flags, int iPixels, bool bWidth)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw == null) return 0.0f;

			// NoScrollbars subtracts each visible vertical scroll bar child from the width, or
			// horizontal one from the height; other child controls do not count.
			if ((flags & ClientFlags.NoScrollbars) != 0)
			{
				foreach (Control child in Controls)
				{
					if (!child.Visible) continue;
					if (bWidth && (child is VScrollBar)) iPixels -= child.Width;
					if (!bWidth && (child is HScrollBar)) iPixels -= child.Height;
				}
			}
			// Pixels returns the pixel count as is; otherwise pixels become twips at TwipsPerPixel
			// and the engine turns twips into the control's units.
			if ((flags & ClientFlags.Pixels) != 0) return iPixels;

			iPixels *= MDEngine.TwipsPerPixel;
			return bWidth ? Module1.TwipsToUnitsX(pMDraw, iPixels) : Module1.TwipsToUnitsY(pMDraw, iPixels);
		}

		/*
		 * Pictures
		 */

		public unsafe int LoadPicture(object objData, PictureSource picDst, PictureType picType)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw == null) return 0;

			// An MDPicture is used as it is; a string is a file name, a Stream is read with no
			// name and so no extension hint, and anything else goes to the MDPicture(object)
			// constructor.
			MDPicture pPicture = objData as MDPicture;
			if ((pPicture == null) && (objData != null))
			{
				if (objData is string) pPicture = new MDPicture((string)objData);
				else if (objData is Stream) pPicture = MDPicture.FromStream((Stream)objData, null);
				else pPicture = new MDPicture(objData);

				// Only data converted here is checked; a null objData or an empty MDPicture passed
				// in reaches the engine with both data arguments null.
				if (pPicture.Type == PictureType.None)
					throw new CMetaDrawException(MDEngine.errFormat, "Unsupported picture data");
			}

			if ((pPicture == null) || (pPicture.Type == PictureType.None))
				return Module1.LoadPicture((TMetaDraw*)pMDraw, null, null, (int)picDst);
			// Engine data takes priority; an icon is passed as an Icon only for the mouse cursor,
			// and every other destination gets the Image.
			if (pPicture.Data != null)
				return Module1.LoadPicture((TMetaDraw*)pMDraw, pPicture.Data, null, (int)picDst);
			if ((picDst == PictureSource.MouseCursor) && (pPicture.Type == PictureType.Icon))
				return Module1.LoadPicture((TMetaDraw*)pMDraw, null, pPicture.Icon, (int)picDst);
			return Module1.LoadPicture((TMetaDraw*)pMDraw, null, pPicture.Image, (int)picDst);
		}

		public unsafe void SavePicture(object objData, PictureSource picSrc, PictureType picType)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if ((pMDraw == null) || (objData == null)) return;

			// Default falls back to the engine's PictureType setting and then to MetaDraw, so the
			// engine call never receives Default.
			if (picType == PictureType.Default) picType = pMDraw->PictureType;
			if (picType == PictureType.Default) picType = PictureType.MetaDraw;

			Stream stream = objData as Stream;
			// A string names a file created or overwritten here and closed in finally; a caller's
			// stream is left open.
			if (objData is string) stream = new FileStream((string)objData, FileMode.Create, FileAccess.Write, FileShare.None);
			// Any other object, e.g. a byte array, raises an argument error.
			if (stream == null) throw new CMetaDrawException(MDEngine.errArgument, "A file name or a stream is needed");

			try
			{
				Module1.SavePicture((TMetaDraw*)pMDraw, stream, (int)picSrc, (int)picType);
			}
			finally
			{
				if (objData is string) stream.Close();
			}
			// Only a save of the main picture that returns without an exception clears the changed
			// flag.
			if (picSrc == PictureSource.Picture) pMDraw->PictureChanged = 0;
		}

		/*
		 * HTML image maps
		 */

		public unsafe string CreateImageMap(string mapName, PictureSource src)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw == null) return null;

			StringBuilder sb = new StringBuilder();
			// The map name, base URL, target frame, area URL and alt text are HTML-encoded; shape
			// and coordinates are written as the engine gives them.
			sb.AppendFormat("<MAP NAME=\"{0}\">\r\n", WebUtility.HtmlEncode(mapName));
			string sBase = WebURLBase ?? "", sFrame = WebTargetFrame ?? "";

			foreach (Module1.MapArea area in Module1.CreateImageMap((TMetaDraw*)pMDraw, (int)src))
			{
				// HREF is the base URL followed by the area URL, the prefix ReadImageMap strips
				// again; TARGET is written only when a frame is set, ALT only when non-empty.
				sb.AppendFormat("<AREA SHAPE=\"{0}\" COORDS=\"{1}\" HREF=\"{2}{3}\"", area.Shape, area.Coords, WebUtility.HtmlEncode(sBase), WebUtility.HtmlEncode(area.URL));
				if (sFrame.Length > 0) sb.AppendFormat(" TARGET=\"{0}\"", WebUtility.HtmlEncode(sFrame));
				if (!string.IsNullOrEmpty(area.Alt)) sb.AppendFormat(" ALT=\"{0}\"", WebUtility.HtmlEncode(area.Alt));
				sb.Append(">\r\n");
			}
			sb.Append("</MAP>");
			return sb.ToString();
		}

		public unsafe int ReadImageMap(object source, string mapName, PictureSource dst)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if ((pMDraw == null) || (source == null)) return 0;

			string sHtml;
			// A string with no '<' is read as a file path and any string with one as the HTML
			// itself; the StreamReader is not disposed, so a passed stream stays open.
			if (source is Stream) sHtml = new StreamReader((Stream)source).ReadToEnd();
			else if ((source is string) && ((string)source).IndexOf('<') < 0) sHtml = File.ReadAllText((string)source);
			else sHtml = source.ToString();

			// The name is HTML-encoded as CreateImageMap writes it, then escaped; the lookahead
			// needs a quote, space or '>' next, so a search for map a does not match NAME="ab".
			// The first matching MAP wins and its body up to the nearest </MAP> is group 1.
			Match map = Regex.Match(sHtml, "<MAP\\s[^>]*NAME\\s*=\\s*\"?" + Regex.Escape(WebUtility.HtmlEncode(mapName)) + "(?=[\"\\s>])[^>]*>(.*?)</MAP>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!map.Success) return 0;

			string sBase = WebURLBase ?? "";
			int iCount = 0;
			foreach (Match area in Regex.Matches(map.Groups[1].Value, "<AREA\\s([^>]*)>", RegexOptions.IgnoreCase))
			{
				// A missing SHAPE defaults to RECT and a missing HREF to an empty URL; an area
				// without COORDS is skipped and not counted.
				string sShape = Attribute(area.Groups[1].Value, "SHAPE") ?? "RECT";
				string sCoords = Attribute(area.Groups[1].Value, "COORDS");
				string sURL = Attribute(area.Groups[1].Value, "HREF") ?? "";
				if (sCoords == null) continue;
				// The base URL is removed only as a prefix and only when set, using
				// culture-sensitive, case-sensitive StartsWith.
				if ((sBase.Length > 0) && sURL.StartsWith(sBase)) sURL = sURL.Substring(sBase.Length);

				string[] parts = sCoords.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// Coordinates may be split by commas or spaces and may be decimal; Math.Round
				// rounds halves to even, so "10.5,20" gives 10 and 20, and a non-numeric value
				// throws FormatException out of the method.
				int[] coords = Array.ConvertAll(parts, s => (int)Math.Round(double.Parse(s, System.Globalization.CultureInfo.InvariantCulture)));
				// Only areas the engine accepts are counted.
				if (Module1.ReadImageMap((TMetaDraw*)pMDraw, sShape.ToUpperInvariant(), coords, sURL, Attribute(area.Groups[1].Value, "ALT"), (int)dst)) iCount++;
			}
			return iCount;
		}

		private static string Attribute(string tag, string name)
		{
			// A value may be double-quoted, single-quoted or bare up to whitespace or '>'; \b
			// stops SHAPE matching inside XSHAPE, and the first occurrence wins.
			Match m = Regex.Match(tag, "\\b" + name + "\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.IgnoreCase);
			if (!m.Success) return null;
			// Decoding reverses the HTML encoding CreateImageMap applies.
			return WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
		}

		/*
		 * Settings: SaveData / LoadData
		 */

		private static PropertyInfo[] SerializableProperties()
		{
			// Inherited MDSerializable attributes count and indexers are left out; save and load
			// both use this list, so names match.
			return Array.FindAll(typeof(MetaDraw).GetProperties(BindingFlags.Public | BindingFlags.Instance),
				p => p.IsDefined(typeof(MDSerializable), true) && (p.GetIndexParameters().Length == 0));
		}

		protected void SaveProperties(Stream stream)
		{
			ArrayList data = new ArrayList();
			foreach (PropertyInfo prop in SerializableProperties())
			{
				// Write-only properties are skipped; each value is paired with its property name
				// so load can match by name.
				if (!prop.CanRead || (prop.GetGetMethod() == null)) continue;
				data.Add(new MDStreamData(prop.Name, prop.GetValue(this, null)));
			}

			BinaryFormatter formatter = new BinaryFormatter();
			// The stream holds a header with the item count, then one MDStreamData per property.
			formatter.Serialize(stream, new MDStreamHeader(data.Count, ""));
			foreach (MDStreamData item in data) formatter.Serialize(stream, item);
		}

		protected void LoadProperties(Stream stream)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			PropertyInfo[] props = SerializableProperties();
			ArrayList types = new ArrayList(new Type[] { typeof(MDStreamHeader), typeof(MDStreamData) });
			foreach (PropertyInfo prop in props) types.Add(prop.PropertyType);
			// The binder is built from the types the stream should hold: the header, the item and
			// each property's type.
			formatter.Binder = new AssemblyVersionBinder((Type[])types.ToArray(typeof(Type)));

			ArrayList data = new ArrayList();
			// Every item is read before any property is set, so a broken stream changes no
			// property.
			try
			{
				MDStreamHeader header = formatter.Deserialize(stream) as MDStreamHeader;
				if (header == null) throw new SerializationException("No MetaDraw stream header");
				for (uint i = 0; i < header.GetCount(); i++)
				{
					MDStreamData item = formatter.Deserialize(stream) as MDStreamData;
					if (item == null) throw new SerializationException("Bad MetaDraw stream data");
					data.Add(item);
				}
			}
			catch (Exception e)
			{
				// A CMetaDrawException passes through as is; any other failure becomes a format
				// error carrying the original message.
				if (e is CMetaDrawException) throw;
				throw new CMetaDrawException(MDEngine.errFormat, "Not a MetaDraw settings stream: " + e.Message);
			}

			foreach (MDStreamData item in data)
			{
				PropertyInfo prop = Array.Find(props, known => known.Name == item.Name());
				// Names with no matching property, and read-only properties, are skipped silently;
				// values are set in stream order, so a later duplicate name overwrites an earlier
				// one.
				if ((prop == null) || (prop.GetSetMethod() == null)) continue;
				prop.SetValue(this, item.Value(), null);
			}
		}
	}
}
