/*
 * Holds one picture for the control, either as a copied engine object (MetaDraw or DXF data in
 * m_pData) or as an Icon or GDI+ Image in m_pImage, with m_eType saying which. Bytes from a file,
 * a stream or serialization are first read fully into a MemoryStream and given to Load, which
 * picks the format from the first four bytes, then the extension hint, then GDI+ decoding.
 * GetObjectData and the serialization constructor use Save and Load as a pair. Release drops both
 * kinds of content and resets the type, and runs before each reload and conversion and from the
 * finalizer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;

namespace WELRONEX.MetaDraw
{
	public unsafe partial class MDPicture
	{
		// Engine picture data (the MetaDraw type): a copy is kept.
		internal MDPicture(TMObject* pData)
		{
			Init();
			if (pData != null)
			{
				// The caller's pointer stays the caller's to free; this instance frees only its
				// copy, in Release.
				m_pData = TMObject.Copy(pData);
				m_eType = PictureType.MetaDraw;
			}
		}

		// An engine picture named by its id, as the wrapper's PictImage holds it.
		internal MDPicture(uint pictImage)
		{
			TMObject obj;

			Init();
			obj.m_uId = pictImage;
			m_pData = TMObject.Copy(&obj);
			// When Copy gives null the type is not set to MetaDraw.
			if (m_pData != null) m_eType = PictureType.MetaDraw;
		}

		protected MDPicture(SerializationInfo info, StreamingContext context)
		{
			byte[] data;

			Init();
			data = (byte[])info.GetValue("Data", typeof(byte[]));
			// A stored null Data means the picture was empty when saved, so nothing is loaded; the
			// stored type is only a hint, since Load decides by content.
			if (data != null) Load(new MemoryStream(data), (PictureType)info.GetInt32("Type"));
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			MemoryStream stream;

			stream = null;
			// An empty picture is stored as a null array, not as an empty one.
			if (m_eType != PictureType.None)
			{
				stream = new MemoryStream();
				Save(stream);
			}
			info.AddValue("Type", (int)m_eType);
			info.AddValue("Data", stream == null ? null : stream.ToArray());
		}

		internal TMObject* Data
		{
			get
			{
				return m_pData;
			}
		}

		public static PictureType QueryType(object image)
		{
			Metafile pMeta;

			// Icon and Metafile are tested before Image because Metafile is itself an Image; WMF
			// and placeable WMF give Metafile, any other metafile header type gives EnhMetafile.
			if (image is Icon) return PictureType.Icon;
			pMeta = image as Metafile;
			if (pMeta != null)
			{
				MetafileType eType = pMeta.GetMetafileHeader().Type;
				return ((eType == MetafileType.Wmf) || (eType == MetafileType.WmfPlaceable)) ? PictureType.Metafile : PictureType.EnhMetafile;
			}
			if (image is Image) return PictureType.Bitmap;

			return PictureType.None;
		}

		protected void FromFile(string fileName)
		{
			// A missing file raises the control's file error instead of an exception from
			// FileStream.
			if (!File.Exists(fileName))
				throw new CMetaDrawException(MDEngine.errFile, "Picture file not found: " + fileName);

			// The file is copied into memory and closed before decoding, so it is not held open
			// while the image lives; GDI+ needs the stream of an image kept open for its lifetime.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				Load(new MemoryStream(ReadAll(stream)), ByExtension(fileName));
		}

		internal static MDPicture FromStream(Stream stream, string fileName)
		{
			MDPicture pPicture;

			pPicture = new MDPicture();
			pPicture.Load(new MemoryStream(ReadAll(stream)), ByExtension(fileName));
			return pPicture;
		}

		/// <summary>
		/// Copies from the stream's current position to its end; the source stream is neither
		/// rewound nor closed.
		/// </summary>
		private static byte[] ReadAll(Stream stream)
		{
			MemoryStream copy = new MemoryStream();
			stream.CopyTo(copy);
			return copy.ToArray();
		}

		private static PictureType ByExtension(string fileName)
		{
			// A null name or one with no extension gives Default, which Load does not treat as
			// DXF.
			switch ((Path.GetExtension(fileName ?? "") ?? "").ToLowerInvariant())
			{
				case ".mdp": return PictureType.MetaDraw;
				case ".dxf": return PictureType.DXF;
				case ".ico": return PictureType.Icon;
				case ".wmf": return PictureType.Metafile;
				case ".emf": return PictureType.EnhMetafile;
			}
			return PictureType.Default;
		}

		// Loads by content; the extension decides only what the content leaves open.
		private void Load(MemoryStream stream, PictureType eHint)
		{
			byte[] head = new byte[4];
			// The first four bytes are peeked and the position reset so each reader below starts
			// at the beginning; a stream shorter than four leaves the rest of head zero.
			stream.Read(head, 0, 4);
			stream.Position = 0;

			// Release runs after the peek, so a failure in the GDI+ branch leaves the picture at
			// None rather than as it was.
			Release();
			if (Module1.IsMetaDraw(head))
			{
				m_pData = Module1.ReadMetaDraw(stream);
				m_eType = PictureType.MetaDraw;
			}
			else if ((head[0] == 0) && (head[1] == 0) && (head[2] == 1) && (head[3] == 0))
			{
				// Bytes 00 00 01 00 are the ICO header: a zero reserved word, then type 1.
				m_pImage = new Icon(stream);
				m_eType = PictureType.Icon;
			}
			else if ((eHint == PictureType.DXF) || Module1.IsDXF(stream))
			{
				// The DXF extension hint wins over GDI+ decoding even when IsDXF does not
				// recognise the content; only the two header checks above take priority.
				m_pData = Module1.ReadDXF(stream);
				m_eType = PictureType.DXF;
			}
			else
			{
				try
				{
					// GDI+ reports an unknown format as ArgumentException, turned into the
					// control's format error; the type comes from what was decoded, not from the
					// hint.
					Image image = Image.FromStream(stream);
					m_pImage = image;
					m_eType = QueryType(image);
				}
				catch (ArgumentException)
				{
					throw new CMetaDrawException(MDEngine.errFormat, "Unknown picture format");
				}
			}
		}

		// Writes the picture in its own type.
		private void Save(Stream stream)
		{
			switch (m_eType)
			{
				// MetaDraw and DXF both hold engine data in m_pData and share one writer.
				case PictureType.MetaDraw:
				case PictureType.DXF:
					Module1.WriteMetaDraw(m_pData, stream);
					break;
				case PictureType.Icon:
					((Icon)m_pImage).Save(stream);
					break;
				default:
					((Image)m_pImage).Save(stream, ImageFormat.Png);
					break;
			}
		}

		protected void SetType(PictureType eType)
		{
			object pImage;

			// Converting to the current type, or converting an empty picture, does nothing; Bitmap
			// is the only target allowed.
			if ((eType == m_eType) || (m_eType == PictureType.None)) return;
			if (eType != PictureType.Bitmap)
				throw new CMetaDrawException(MDEngine.errFormat, "Cannot convert " + GetTypeAsString() + " to " + eType);

			// The bitmap is built before Release, because Release deletes the engine data and
			// drops the image it is built from.
			if (m_pImage is Icon) pImage = ((Icon)m_pImage).ToBitmap();
			else if (m_pData != null) pImage = Module1.RenderMetaDraw(m_pData);
			else pImage = new Bitmap((Image)m_pImage);

			Release();
			m_pImage = pImage;
			m_eType = PictureType.Bitmap;
		}

		public string GetTypeAsString()
		{
			switch (m_eType)
			{
				case PictureType.None: return "(None)";
				case PictureType.MetaDraw: return "(MetaDraw Picture)";
				case PictureType.EnhMetafile: return "(Enhanced Metafile)";
				case PictureType.DXF: return "(AutoCAD DXF)";
			}
			// Types without a fixed label show their enum name, e.g. Bitmap gives (Bitmap).
			return "(" + m_eType + ")";
		}

		~MDPicture()
		{
			Release();
		}

		private void Release()
		{
			TMObject* pData;

			pData = m_pData;
			// The field is cleared before Delete, so a second Release, such as the finalizer after
			// an explicit one, passes null rather than the freed pointer.
			m_pData = null;
			TMObject.Delete(pData);
			m_pImage = null;
			m_eType = PictureType.None;
		}
	}
}
