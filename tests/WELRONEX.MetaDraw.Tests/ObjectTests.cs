/*
 * Exercises the object model of a hosted control: adding, counting, navigating, selecting,
 * grouping, linking, arranging and undo. Properties such as ObjType, ObjLeft or LineColor read and
 * write the object named by Current, which AddObject, ObjMove, ObjNumber and CreateLink move, so
 * each assertion depends on the call just before it. Setting Current to ObjHandle.Selected makes
 * attribute setters reach every selected object at once.
 */
using System.Drawing;
using WELRONEX.MetaDraw;
using Xunit;

namespace WELRONEX.MetaDraw.Tests
{
	public class ObjectTests
	{
		[Fact]
		public void AddRemoveCountAndNavigate()
		{
			using (Host md = Engine.Hosted())
			{
				int changes = 0;
				md.Change += (s, e) => changes++;
				md.AddObject(ObjectTypes.Rectangle);
				ObjHandle first = md.Current;
				md.AddObject(ObjectTypes.Ellipse);
				md.AddObject(ObjectTypes.Triangle);
				// Real handles compare above ObjHandle.Valid.
				Assert.True((int)first > (int)ObjHandle.Valid);
				Assert.Equal(3, md.get_ObjCount(ObjHandle.MainContainer));
				Assert.Equal(3, md.ObjNumber);
				// A new object gets logical bounds from (250,250) to (750,750), which is 500 wide
				// and 500 high.
				Assert.Equal(new Rectangle(250, 250, 500, 500), Rectangle.FromLTRB(md.ObjLeft, md.ObjTop, md.ObjRight, md.ObjBottom));
				md.ObjMove(ObjMove.First);
				Assert.Equal(first, md.Current);
				md.ObjMove(ObjMove.Next);
				Assert.Equal(ObjectTypes.Ellipse, md.ObjType);
				// ObjNumber counts from 1, so 3 picks the third object added, the triangle.
				md.ObjNumber = 3;
				Assert.Equal(ObjectTypes.Triangle, md.ObjType);
				md.RemoveObject(first);
				Assert.Equal(2, md.get_ObjCount(ObjHandle.MainContainer));
				md.Clear();
				Assert.Equal(0, md.get_ObjCount(ObjHandle.MainContainer));
				// Five events come from three adds, one remove and one clear; navigation raises
				// none.
				Assert.Equal(5, changes);
			}
		}

		[Fact]
		public void SelectedAttributesReachEverySelectedObject()
		{
			using (Host md = Engine.Hosted())
			{
				ObjHandle[] h = new ObjHandle[3];
				for (int i = 0; i < 3; i++)
				{
					md.AddObject(ObjectTypes.Rectangle);
					h[i] = md.Current;
					// Only the first two rectangles are selected.
					md.ObjSelected = i < 2;
				}
				// From here the setters apply to both selected rectangles.
				md.Current = ObjHandle.Selected;
				Assert.Equal(2, md.get_ObjCount(ObjHandle.Selected));
				md.LineColor = Color.Red;
				md.FontName = "Courier New";
				md.Current = h[0];
				Assert.Equal(Color.Red.ToArgb(), md.LineColor.ToArgb());
				md.Current = h[1];
				Assert.Equal("Courier New", md.FontName);
				md.Current = h[2];
				// The unselected third rectangle keeps the default black line.
				Assert.Equal(Color.Black.ToArgb(), md.LineColor.ToArgb());
				md.Text = "label";
				md.ObjURL = "a.html";
				Assert.Equal("label", md.Text);
				Assert.Equal("a.html", md.ObjURL);
			}
		}

		[Fact]
		public void GroupThenUngroup()
		{
			using (Host md = Engine.Hosted())
			{
				for (int i = 0; i < 3; i++)
				{
					md.AddObject(ObjectTypes.Rectangle);
					// The second and third rectangles are selected, the first is not.
					md.ObjSelected = i > 0;
				}
				md.Action(Actions.Group);
				// The two selected objects become one Container, leaving it and the unselected
				// rectangle.
				Assert.Equal(2, md.get_ObjCount(ObjHandle.MainContainer));
				Assert.Equal(ObjectTypes.Container, md.ObjType);
				// Passing the container's handle counts its two children.
				Assert.Equal(2, md.get_ObjCount(md.Current));
				md.Action(Actions.Ungroup);
				Assert.Equal(3, md.get_ObjCount(ObjHandle.MainContainer));
			}
		}

		[Fact]
		public void LinkFollowsItsObjectsAfterArrange()
		{
			using (Host md = Engine.Hosted())
			{
				md.AddObject(ObjectTypes.Rectangle);
				ObjHandle a = md.Current;
				md.AddObject(ObjectTypes.Ellipse);
				ObjHandle b = md.Current;
				md.AddObject(ObjectTypes.Rectangle);
				// CreateLink makes the link current, so it is captured on the next line. The third
				// rectangle stays unlinked.
				md.CreateLink(a, b, LinkType.Straight);
				ObjHandle link = md.Current;
				Assert.Equal(a, md.get_LinkObject(LinkIndex.Start));
				Assert.Equal(b, md.get_LinkObject(LinkIndex.End));
				Assert.True(md.ArrangeObjects(50) > 0);
				md.Current = a;
				Rectangle ra = Rectangle.FromLTRB(md.ObjLeft, md.ObjTop, md.ObjRight, md.ObjBottom);
				Assert.Equal(1, md.ObjLinkCount);
				// The indexer gives the links attached to the current object; index 0 is the only
				// one.
				Assert.Equal(link, md[0]);
				md.Current = b;
				Rectangle rb = Rectangle.FromLTRB(md.ObjLeft, md.ObjTop, md.ObjRight, md.ObjBottom);
				Assert.False(ra.IntersectsWith(rb));
				md.Current = link;
				Point start = new Point(md.ObjLeft, md.ObjTop), end = new Point(md.ObjRight, md.ObjBottom);
				// The link's bounding corners stand for its endpoints; one of them must lie on
				// each object's border.
				Assert.True(OnBorder(ra, start) || OnBorder(ra, end));
				Assert.True(OnBorder(rb, start) || OnBorder(rb, end));
			}
		}

		/// <summary>
		/// True when p lies within 2 units of r's edge. For r = (0,0,100,100), outer covers -2 to
		/// 101 and inner covers 2 to 97, so (101,50) gives true and (50,50) gives false.
		/// </summary>
		private static bool OnBorder(Rectangle r, Point p)
		{
			Rectangle outer = Rectangle.Inflate(r, 2, 2), inner = Rectangle.Inflate(r, -2, -2);
			return outer.Contains(p) && !inner.Contains(p);
		}

		[Fact]
		public void UndoThenRedoRestoresCountsAndAttributes()
		{
			using (Host md = Engine.Hosted())
			{
				md.UndoLevels = 10;
				md.AddObject(ObjectTypes.Rectangle);
				ObjHandle h = md.Current;
				md.FillColor = Color.Green;
				md.AddObject(ObjectTypes.Ellipse);
				// Three steps: adding the rectangle, its fill colour and adding the ellipse.
				Assert.Equal(3, md.UndoAvailable);
				// Undoing two steps removes the ellipse and restores the rectangle's white fill.
				Assert.Equal(2, md.Undo(2));
				Assert.Equal(1, md.get_ObjCount(ObjHandle.MainContainer));
				md.Current = h;
				Assert.Equal(Color.White.ToArgb(), md.FillColor.ToArgb());
				// Asking for 5 redoes only the 2 steps that exist and returns 2.
				Assert.Equal(2, md.Redo(5));
				Assert.Equal(2, md.get_ObjCount(ObjHandle.MainContainer));
				md.Current = h;
				Assert.Equal(Color.Green.ToArgb(), md.FillColor.ToArgb());
				// With grouping on, the width and colour changes form one step, so Undo() returns
				// 1 and the width goes back to 1.
				md.UndoGrouping = true;
				md.LineWidth = 3;
				md.LineColor = Color.Red;
				md.UndoGrouping = false;
				Assert.Equal(1, md.Undo());
				Assert.Equal(1f, md.LineWidth);
				md.UndoAvailable = 1;
				Assert.Equal(1, md.UndoAvailable);
			}
		}

		[Fact]
		public void UnknownHandleThrowsWithItsCode()
		{
			using (Host md = Engine.Hosted())
			{
				// Handle 999 was never added; the thrown exception carries the expected Code.
				CMetaDrawException e = Assert.Throws<CMetaDrawException>(() => md.RemoveObject((ObjHandle)999));
				Assert.Equal(unchecked((int)0x80040101), e.Code);
			}
		}
	}
}
