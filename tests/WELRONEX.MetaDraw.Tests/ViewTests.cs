/*
 * Exercises the view of a hosted drawing: conversion between logic and client coordinates under
 * zoom and scroll, and bitmap export. It also covers export failing on a bad device handle, and
 * the Export event, which can skip an object while it is drawn.
 */
using System;
using System.Drawing;
using WELRONEX.MetaDraw;
using Xunit;

namespace WELRONEX.MetaDraw.Tests
{
	public class ViewTests
	{
		[Fact]
		public void LogicAndClientAgreeAfterZoomAndScroll()
		{
			using (Host md = Engine.Hosted())
			{
				md.ZoomFactor = 2.5f;
				md.PicXOfs = -1234;
				md.PicYOfs = 567;
				foreach (Point p in new[] { new Point(0, 0), new Point(250, 730), new Point(1000, 1000) })
				{
					Point c = md.LogicToClient(p), back = md.ClientToLogic(c);
					// Client coordinates are integers, so at a zoom of 2.5 a round trip may be off
					// by one unit.
					Assert.InRange(back.X - p.X, -1, 1);
					Assert.InRange(back.Y - p.Y, -1, 1);
				}
				Assert.Equal(2.5f, md.ZoomFactor, 3);
				// The picture size is the original width scaled by the zoom factor.
				Assert.Equal(md.OrigWidth * 2.5f, md.PicXSize);
			}
		}

		[Fact]
		public void ExportPaintsObjectsOverTheBackground()
		{
			using (Host md = Engine.Hosted())
			{
				md.PicBackColor = Color.Yellow;
				md.AddObject(ObjectTypes.Rectangle);
				md.FillColor = Color.Blue;
				md.Refresh();
				// The object's bounds are mapped to client pixels so the exported bitmap can be
				// probed in the same space.
				Rectangle r = Rectangle.FromLTRB(md.LogicToClientX(md.ObjLeft), md.LogicToClientY(md.ObjTop), md.LogicToClientX(md.ObjRight), md.LogicToClientY(md.ObjBottom));
				using (Bitmap b = Engine.Export(md))
				{
					Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(r.X + r.Width / 2, r.Y + r.Height / 2).ToArgb());
					// A point ten pixels up and to the left of the rectangle must still show the
					// background.
					Assert.Equal(Color.Yellow.ToArgb(), b.GetPixel(r.X - 10, r.Y - 10).ToArgb());
				}
			}
		}

		[Fact]
		public void ExportToATruncatedHandleRaisesInsteadOfAborting()
		{
			using (Host md = Engine.Hosted())
			using (Bitmap b = new Bitmap(10, 10))
			using (Graphics g = Graphics.FromImage(b))
			{
				IntPtr hdc = g.GetHdc();
				try
				{
					Assert.Throws<CMetaDrawException>(() => md.ExportDC(hdc.ToInt32()));
				}
				finally
				{
					// The device context is given back in finally, whether or not the assertion
					// holds.
					g.ReleaseHdc(hdc);
				}
			}
		}

		[Fact]
		public void ExportHandlerSkipsAnObject()
		{
			using (Host md = Engine.Hosted())
			{
				md.PicBackColor = Color.White;
				md.AddObject(ObjectTypes.Ellipse);
				md.FillColor = Color.Red;
				int x = md.LogicToClientX(500), y = md.LogicToClientY(500);
				int started = 0, finished = 0;
				md.Export += (s, e) =>
				{
					if (e.State == ExportState.Start) started++;
					if (e.State == ExportState.Finish) finished++;
					// Object number 1 is the only ellipse, so setting Skip leaves its pixels
					// white; Start and Finish are each expected once per export.
					if (e.State == ExportState.Process && e.Number == 1) e.State = ExportState.Skip;
				};
				using (Bitmap b = Engine.Export(md)) Assert.Equal(Color.White.ToArgb(), b.GetPixel(x, y).ToArgb());
				Assert.Equal(1, started);
				Assert.Equal(1, finished);
			}
		}
	}
}
