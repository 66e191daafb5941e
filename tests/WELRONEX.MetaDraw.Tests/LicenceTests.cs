/*
 * A MetaDraw created directly, without Engine.Hosted, ignores AddObject, has no Picture and
 * reports a Fixed3D border.
 */
using System.Windows.Forms;
using WELRONEX.MetaDraw;
using Xunit;

namespace WELRONEX.MetaDraw.Tests
{
	public class LicenceTests
	{
		[Fact]
		public void UnlicensedControlStaysInert()
		{
			using (MetaDraw md = new MetaDraw())
			{
				md.AddObject(ObjectTypes.Rectangle);
				Assert.Equal(0, md.ObjNumber);
				Assert.Equal(0, md.get_ObjCount(ObjHandle.MainContainer));
				Assert.Null(md.Picture);
				Assert.Equal(BorderStyle.Fixed3D, md.BorderStyle);
			}
		}
	}
}
