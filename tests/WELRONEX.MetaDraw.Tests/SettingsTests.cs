/*
 * Checks that settings saved from one host load into another, that a load from a bad stream raises
 * CMetaDrawException and leaves existing settings as they were, and that an image map written from
 * objects with URLs reads back into a second host. Each test builds its hosts with Engine.Hosted
 * and disposes them through using blocks.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using WELRONEX.MetaDraw;
using Xunit;

namespace WELRONEX.MetaDraw.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void SaveDataThenLoadDataRestoresTheSettings()
		{
			using (Host md = Engine.Hosted())
			using (Host other = Engine.Hosted())
			{
				md.PicBackColor = Color.Pink;
				md.GridShow = GridView.Above;
				md.GridWidth = 35;
				md.EditMode = EditMode.Ellipse;
				md.Current = ObjHandle.CurrAttr;
				md.FontName = "Courier New";
				md.ScrollMouse = ScrollType.Wheel;
				md.WebURLBase = "http://example.org/";
				// Deleting the file before the asserts means a failing assert still leaves no file
				// behind in the temporary folder.
				string file = Path.Combine(Path.GetTempPath(), "metadraw-test.settings");
				md.SaveData(file);
				other.LoadData(file);
				File.Delete(file);
				// Colors are compared by ARGB value, because Color equality also compares whether
				// a color is named, so a loaded color could differ from Color.Pink while its ARGB
				// value is the same.
				Assert.Equal(Color.Pink.ToArgb(), other.PicBackColor.ToArgb());
				Assert.Equal(GridView.Above, other.GridShow);
				Assert.Equal(35, other.GridWidth);
				Assert.Equal(EditMode.Ellipse, other.EditMode);
				Assert.Equal("Courier New", other.FontName);
				Assert.Equal(ScrollType.Wheel, other.ScrollMouse);
				Assert.Equal("http://example.org/", other.WebURLBase);
			}
		}

		[Fact]
		public void ForeignStreamRaisesAndChangesNothing()
		{
			using (Host md = Engine.Hosted())
			{
				md.GridWidth = 35;
				MemoryStream stream = new MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
				Assert.Throws<CMetaDrawException>(() => md.LoadData(stream));
				// The rejected load must leave GridWidth at 35, so no setting may be applied
				// before the stream is found to be bad.
				Assert.Equal(35, md.GridWidth);

				// MetaDraw's own header, then a value of a type that no setting has
				Type header = typeof(MetaDraw).Assembly.GetType("WELRONEX.MetaDraw.MDStreamHeader");
				Type item = typeof(MetaDraw).Assembly.GetType("WELRONEX.MetaDraw.MDStreamData");
				stream = new MemoryStream();
				new BinaryFormatter().Serialize(stream, Activator.CreateInstance(header, 1, ""));
				new BinaryFormatter().Serialize(stream, Activator.CreateInstance(item, "GridWidth", new Hashtable()));
				stream.Position = 0;
				// A readable header alone is not enough: the item after it must still be rejected,
				// and GridWidth must keep its earlier value.
				Assert.Throws<CMetaDrawException>(() => md.LoadData(stream));
				Assert.Equal(35, md.GridWidth);
			}
		}

		[Fact]
		public void ImageMapRoundTrip()
		{
			using (Host md = Engine.Hosted())
			using (Host other = Engine.Hosted())
			{
				md.WebURLBase = "http://example.org/";
				md.WebTargetFrame = "main";
				md.AddObject(ObjectTypes.Rectangle);
				md.ObjURL = "a.html";
				md.AddObject(ObjectTypes.Ellipse);
				md.ObjURL = "b.html?q=\"a\"&n=2";
				md.AddObject(ObjectTypes.Line);
				md.ArrangeObjects(30);
				string map = md.CreateImageMap("pic");
				Assert.StartsWith("<MAP NAME=\"pic\">", map);
				// The base URL goes in front of each object URL, and the target frame is written
				// beside it.
				Assert.Contains("HREF=\"http://example.org/a.html\" TARGET=\"main\"", map);
				// In the written HREF the quotes become &quot; and the ampersand becomes &amp;,
				// and reading the map back must undo this.
				Assert.Contains("HREF=\"http://example.org/b.html?q=&quot;a&quot;&amp;n=2\"", map);
				other.WebURLBase = "http://example.org/";
				// The MAP tag is swapped for a lower-case one named PIC inside html, so the name
				// match must ignore case; the expected count is 2 because only the rectangle and
				// the ellipse were given URLs.
				Assert.Equal(2, other.ReadImageMap("<html><map name=\"PIC\">" + map.Substring(map.IndexOf('>') + 1) + "</html>", "pic"));
				other.ObjMove(ObjMove.First);
				Assert.Equal("a.html", other.ObjURL);
				Assert.Equal(ObjectTypes.Rectangle, other.ObjType);
				Assert.Equal(ObjHotSpot.HotSpot | ObjHotSpot.Click | ObjHotSpot.WebURL, other.ObjHotSpot);
				other.ObjMove(ObjMove.Next);
				Assert.Equal("b.html?q=\"a\"&n=2", other.ObjURL);
				// A map name that matches nothing gives a count of 0.
				Assert.Equal(0, other.ReadImageMap(map, "other"));
			}
		}
	}
}
