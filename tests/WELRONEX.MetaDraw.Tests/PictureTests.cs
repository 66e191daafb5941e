/*
 * Builds a three-object drawing and checks it across a native save and load, a DXF file, a
 * clipboard copy and paste, PNG export, and loading null or a missing file. Describe turns each
 * top-level object's type, bounds, colours, fill style, URL and tag count into one string, so two
 * drawings match when their strings match.
 */
using System.Drawing;
using System.IO;
using WELRONEX.MetaDraw;
using Xunit;

namespace WELRONEX.MetaDraw.Tests
{
	public class PictureTests
	{
		/// <summary>
		/// Each setter acts on the object just added, and ArrangeObjects spreads the three apart
		/// before any save. The caller disposes the returned host.
		/// </summary>
		private static Host Drawing()
		{
			Host md = Engine.Hosted();
			md.AddObject(ObjectTypes.Line);
			md.LineColor = Color.Red;
			md.AddObject(ObjectTypes.Rectangle);
			md.FillColor = Color.Blue;
			md.ObjURL = "rect.html";
			md.ObjTagsCount = 1;
			md.set_ObjTagsName(0, "box");
			md.AddObject(ObjectTypes.Ellipse);
			md.FillStyle = FillStyle.Cross;
			md.ArrangeObjects(40);
			return md;
		}

		private static string Describe(MetaDraw md)
		{
			string s = "";
			md.ObjMove(ObjMove.First);
			// ObjMove(Next) runs after each object is described, and the count is read again on
			// every pass.
			for (int i = 0; i < md.get_ObjCount(ObjHandle.MainContainer); i++, md.ObjMove(ObjMove.Next))
				s += md.ObjType + " " + md.ObjLeft + "," + md.ObjTop + "," + md.ObjRight + "," + md.ObjBottom + " " + md.LineColor.ToArgb() + " " + md.FillColor.ToArgb() + " " + md.FillStyle + " " + md.ObjURL + " " + md.ObjTagsCount + ";";
			return s;
		}

		[Fact]
		public void MetaDrawFormatRoundTrip()
		{
			using (Host md = Drawing())
			using (Host copy = Engine.Hosted())
			{
				MemoryStream stream = new MemoryStream();
				md.SavePicture(stream, PictureSource.Picture, PictureType.MetaDraw);
				// The stream is rewound so loading reads from the start of what was saved.
				stream.Position = 0;
				// LoadPicture returns the number of objects loaded.
				Assert.Equal(3, copy.LoadPicture(stream, PictureSource.Picture));
				Assert.Equal(Describe(md), Describe(copy));
				copy.ObjMove(ObjMove.First);
				// The second object is the rectangle that carries the "box" tag.
				copy.ObjMove(ObjMove.Next);
				Assert.Equal("box", copy.get_ObjTagsName(0));
			}
		}

		[Fact]
		public void PngShowsTheObjects()
		{
			using (Host md = Engine.Hosted())
			{
				md.PicBackColor = Color.White;
				md.AddObject(ObjectTypes.Rectangle);
				md.FillColor = Color.Lime;
				MemoryStream stream = new MemoryStream();
				md.SavePicture(stream, PictureSource.Picture, PictureType.PNG);
				stream.Position = 0;
				using (Bitmap b = new Bitmap(stream))
				{
					Assert.Equal(400, b.Width);
					// Expects an image 400 pixels wide with a lime pixel at (200,200), inside the
					// rectangle.
					Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(200, 200).ToArgb());
				}
			}
		}

		[Fact]
		public void DxfRoundTripOfLineRectangleAndEllipse()
		{
			using (Host md = Drawing())
			using (Host copy = Engine.Hosted())
			{
				string file = Path.Combine(Path.GetTempPath(), "metadraw-test.dxf");
				md.SavePicture(file, PictureSource.Picture, PictureType.DXF);
				Assert.Equal(3, copy.LoadPicture(file, PictureSource.Picture));
				// The temporary file is deleted once loaded.
				File.Delete(file);
				foreach (MetaDraw m in new MetaDraw[] { md, copy })
				{
					m.ObjMove(ObjMove.First);
					Assert.Equal(ObjectTypes.Line, m.ObjType);
				}
				// Only types and bounds are compared for DXF; colours, URLs and tags are not.
				for (int i = 0; i < 3; i++, md.ObjMove(ObjMove.Next), copy.ObjMove(ObjMove.Next))
				{
					Assert.Equal(md.ObjType, copy.ObjType);
					Assert.Equal(new[] { md.ObjLeft, md.ObjTop, md.ObjRight, md.ObjBottom }, new[] { copy.ObjLeft, copy.ObjTop, copy.ObjRight, copy.ObjBottom });
				}
			}
		}

		[Fact]
		public void CopyThenPasteAddsTheObjects()
		{
			using (Host md = Drawing())
			using (Host copy = Engine.Hosted())
			{
				// Both calls return the clipboard format they used.
				Assert.Equal(ClipboardFormat.MetaDraw, md.CopyToClipboard(ClipboardFormat.MetaDraw, PictureSource.Picture));
				Assert.Equal(ClipboardFormat.MetaDraw, copy.PasteFromClipboard(ClipboardFormat.MetaDraw, PictureSource.Picture));
				Assert.Equal(3, copy.get_ObjCount(ObjHandle.MainContainer));
			}
		}

		[Fact]
		public void LoadingNothingClearsAndABadFileFails()
		{
			using (Host md = Drawing())
			{
				Assert.True(md.ShouldSerializePicture());
				Assert.Equal(PictureType.MetaDraw, md.Picture.Type);
				// Loading null clears every object and returns 0, while a missing file throws.
				Assert.Equal(0, md.LoadPicture(null, PictureSource.Picture));
				Assert.Equal(0, md.get_ObjCount(ObjHandle.MainContainer));
				Assert.Throws<CMetaDrawException>(() => md.LoadPicture("no-such-picture.mdp", PictureSource.Picture));
			}
		}
	}
}
