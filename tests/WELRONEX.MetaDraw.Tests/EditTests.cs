/*
 * Drives a hosted control through simulated drags, clicks, key presses and typing, then checks the
 * objects it made, their logical coordinates and the ChangeType values raised by its Change event.
 * Each Log call subscribes before the actions it records, so earlier events are not counted.
 * Expected positions come from ClientToLogic and LogicToClient rather than fixed numbers. The last
 * test watches HitObject and OnHotSpot instead of Change.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WELRONEX.MetaDraw;
using Xunit;

namespace WELRONEX.MetaDraw.Tests
{
	public class EditTests
	{
		/// <summary>
		/// The returned list grows by the Type of every later Change event on md for as long as md
		/// lives.
		/// </summary>
		private static List<ChangeType> Log(MetaDraw md)
		{
			List<ChangeType> log = new List<ChangeType>();
			md.Change += (s, e) => log.Add(e.Type);
			return log;
		}

		[Fact]
		public void DragInRectangleModeDrawsTheDraggedRectangle()
		{
			using (Host md = Engine.Hosted())
			{
				List<ChangeType> log = Log(md);
				md.EditMode = EditMode.Rectangle;
				// The drag runs from client (40,60) to (200,140), and the rectangle's logical
				// corners must equal those two points passed through ClientToLogic.
				md.Drag(40, 60, 200, 140);
				Assert.Equal(1, md.get_ObjCount(ObjHandle.MainContainer));
				Assert.Equal(ObjectTypes.Rectangle, md.ObjType);
				Assert.Equal(md.ClientToLogic(new Point(40, 60)), new Point(md.ObjLeft, md.ObjTop));
				Assert.Equal(md.ClientToLogic(new Point(200, 140)), new Point(md.ObjRight, md.ObjBottom));
				// Exactly these two events and nothing else, in this order.
				Assert.Equal(new[] { ChangeType.Added, ChangeType.Completed }, log.ToArray());
			}
		}

		[Fact]
		public void ClickSelectsAndDragMovesByTheDraggedDistance()
		{
			using (Host md = Engine.Hosted())
			{
				md.AddObject(ObjectTypes.Rectangle);
				int left = md.ObjLeft, top = md.ObjTop;
				List<ChangeType> log = Log(md);
				md.EditMode = EditMode.Select;
				// A new rectangle spans logical 250 to 750 (checked in ObjectTests), so logical
				// (500,500) lies inside it and the press there grabs it.
				Point c = md.LogicToClient(new Point(500, 500));
				md.Drag(c.X, c.Y, c.X + 40, c.Y + 20);
				Assert.True(md.ObjSelected);
				// The expected offset is the difference of the two converted client points, not
				// the raw 40 pixels, so any rounding in the mapping cancels.
				Assert.Equal(md.ClientToLogicX(c.X + 40) - md.ClientToLogicX(c.X), md.ObjLeft - left);
				Assert.Equal(md.ClientToLogicY(c.Y + 20) - md.ClientToLogicY(c.Y), md.ObjTop - top);
				Assert.Equal(new[] { ChangeType.Selection, ChangeType.Moved }, log.ToArray());
				// Delete removes the object that was just selected.
				md.Key(Keys.Delete);
				Assert.Equal(0, md.get_ObjCount(ObjHandle.MainContainer));
			}
		}

		[Fact]
		public void TypingGoesToTheTextObjectJustDrawnOrPlaced()
		{
			using (Host md = Engine.Hosted())
			{
				// Undo levels are set before the edits, so the typing can be undone later.
				md.UndoLevels = 5;
				List<ChangeType> log = Log(md);
				md.EditMode = EditMode.Text;
				md.Drag(40, 40, 300, 100);
				// "\b" is a backspace that erases the "p", so "Hellp\bo" leaves "Hello".
				md.Type("Hellp\bo");
				Assert.Equal("Hello", md.Text);
				Assert.Equal(ChangeType.Edited, log[log.Count - 1]);
				// "\r" ends the entry, and the "!" typed after it does not reach the text.
				md.Type("\r!");
				Assert.Equal("Hello", md.Text);
				// A single undo step empties Text, so the whole typed entry is one step.
				md.Undo(1);
				Assert.Equal("", md.Text);
				md.Mouse("down", 60, 200);
				md.Mouse("up", 60, 200);
				md.Type("Hi");
				Assert.Equal("Hi", md.Text);
				Assert.True(md.ObjRight > md.ObjLeft && md.ObjBottom > md.ObjTop);
			}
		}

		[Fact]
		public void EventMaskNoneSilencesChange()
		{
			using (Host md = Engine.Hosted())
			{
				List<ChangeType> log = Log(md);
				// Set before any action: the drawn ellipse and the added line both exist, yet
				// Change never fires.
				md.EventMask = EventMasks.None;
				md.EditMode = EditMode.Ellipse;
				md.Drag(40, 60, 200, 140);
				md.AddObject(ObjectTypes.Line);
				Assert.Equal(2, md.get_ObjCount(ObjHandle.MainContainer));
				Assert.Empty(log);
			}
		}

		[Fact]
		public void EscapeDuringADrawAddsNothing()
		{
			using (Host md = Engine.Hosted())
			{
				List<ChangeType> log = Log(md);
				md.EditMode = EditMode.Polygon;
				// A press and then a move with no button held keep the polygon open; Escape
				// cancels it, so nothing is added and the last event is Canceled.
				md.Mouse("down", 40, 40);
				md.Mouse("move", 100, 60, MouseButtons.None);
				md.Key(Keys.Escape);
				Assert.Equal(0, md.get_ObjCount(ObjHandle.MainContainer));
				Assert.Equal(ChangeType.Canceled, log[log.Count - 1]);
			}
		}

		[Fact]
		public void ViewModeReportsHitsAndHotSpots()
		{
			using (Host md = Engine.Hosted())
			{
				md.AddObject(ObjectTypes.Rectangle);
				md.ObjHotSpot = ObjHotSpot.HotSpot;
				List<string> log = new List<string>();
				md.HitObject += (s, e) => log.Add("hit " + e.X + "," + e.Y);
				md.OnHotSpot += (s, e) => log.Add(e.State.ToString());
				md.HotSpots = true;
				Point c = md.LogicToClient(new Point(500, 500));
				md.Mouse("move", c.X, c.Y, MouseButtons.None);
				md.Mouse("move", c.X + 1, c.Y, MouseButtons.None);
				md.Mouse("down", c.X, c.Y);
				md.Mouse("up", c.X, c.Y);
				md.Mouse("move", 1, 1, MouseButtons.None);
				// The first move is Enter and the second, still inside, is Over. The click reports
				// client coordinates times 15, so client (10,20) gives "hit 150,300". Moving to
				// (1,1) outside the rectangle gives Leave.
				Assert.Equal(new[] { "Enter", "Over", "hit " + c.X * 15 + "," + c.Y * 15, "Leave" }, log.ToArray());
			}
		}
	}
}
