using System;
using System.IO;
using System.Drawing;
using System.Security;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WELRONEX.MetaDraw
{
/*
 *
 * Public Constants
 *
 */
	/// <summary>
	/// Event mask flags for the <see cref="MetaDraw2.MetaDraw.EventMask">EventMask</see> property
	/// </summary>
	[Flags]
	[ComVisible(true)]
	[Serializable]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	[Description("Constants for events mask")]
	
	public enum EventMasks
	{
		/// <summary>
		/// No event notifications
		/// </summary>
		None				=	0x0000,
		/// <summary>
		/// All available event notifications
		/// </summary>
		All					=	-1,
		/// <summary>
		/// <see cref="ChangeType.Selection">ChangeType.Selection</see> event notification
		/// (enables the <see cref="MetaDraw2.MetaDraw.Change">Change</see> event for selection changes)
		/// </summary>
		Select				=	0x0010,
		/// <summary>
		/// <see cref="ChangeType.Added">ChangeType.Added</see> event notification
		/// </summary>
		ObjectAdded			=	0x0020,
		/// <summary>
		/// <see cref="ChangeType.Moved">ChangeType.Moved</see> event notification
		/// </summary>
		ObjectMoved			=	0x0040,
		/// <summary>
		/// <see cref="ChangeType.Resized">ChangeType.Resized</see> event notification
		/// </summary>
		ObjectResized		=	0x0080,
		/// <summary>
		/// <see cref="ChangeType.Open">ChangeType.Open</see> event notification
		/// </summary>
		ObjectOpen			=	0x0100,
		/// <summary>
		/// <see cref="ChangeType.Changed">ChangeType.Changed</see> event notification
		/// </summary>
		ObjectChanged		=	0x0200,
		/// <summary>
		/// <see cref="ChangeType.Deleted">ChangeType.Deleted</see> event notification
		/// </summary>
		ObjectDeleted		=	0x0400,
		/// <summary>
		/// Each Object* bit here enables one ChangeType notification. The Object* masks start at
		/// 0x0020, and HitObject and OnHotspot hold 0x0001 and 0x0002, so All (-1) also sets bits
		/// that no member names.
		/// </summary>
		ObjectGrouped		=	0x0800,
		/// <summary>
		/// <see cref="ChangeType.Ungrouped">ChangeType.Ungrouped</see> event notification
		/// </summary>
		ObjectUngrouped		=	0x1000,
		/// <summary>
		/// <see cref="ChangeType.Rotated">ChangeType.Rotated</see> event notification
		/// </summary>
		ObjectRotated		=	0x2000,
		/// <summary>
		/// <see cref="ChangeType.Completed">ChangeType.Completed</see> event notification
		/// </summary>
		ObjectCompleted		=	0x4000,
		/// <summary>
		/// <see cref="ChangeType.Edited">ChangeType.Edited</see> event notification
		/// </summary>
		ObjectEdited		=	0x8000,
		/// <summary>
		/// <see cref="ChangeType.Canceled">ChangeType.Canceled</see> event notification
		/// </summary>
		ObjectCancel		=   0x10000,
		/// <summary>
		/// <see cref="HotSpot.Enter">HotSpot.Enter</see> event notification
		/// </summary>
		HitObject			=	0x0001,
		/// <summary>
		/// <see cref="HotSpot.Over">HotSpot.Over</see> event notification
		/// </summary>
		OnHotspot			=	0x0002
	}

/*
 *
 * CUSTOM EVENT ENUMS
 *
 */

	/// <summary>
	/// Constants used in the <see cref="MetaDraw2.MetaDraw.HitObject">HitObject</see> event parameter.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants used in the OnHotSpot event parameter")]
	public enum HotSpot
	{
		/// <summary>
		/// <see cref="MetaDraw2.MetaDrawObj">MetaDrawObj</see> is entered.
		/// </summary>
		Enter				=	0x00,
		/// <summary>
		/// The cursor leaves a <see cref="MetaDraw2.MetaDrawObj">MetaDrawObj</see>.
		/// </summary>
		Leave				=	0x01,
		/// <summary>
		/// The cursor stays idle over a <see cref="MetaDraw2.MetaDrawObj">MetaDrawObj</see>.
		/// </summary>
		Over				=	0x02,
		/// <summary>
		///Mouse pointer is redefined by user.
		/// </summary>
		UserCursor			=	-1
	}

/*
 *
 * TYPES AND ENUMS
 *
 */

	/// <summary>
	/// Constants for drawing modes.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Description("Constants for drawing modes")]
	
	public enum DrawMode
	{
		/// <summary>
		/// Default value.
		/// </summary>
		Default				=	0,
		/// <summary>
		/// Black.
		/// </summary>
		Blackness			=	1,
		/// <summary>
		/// Inverse of the result of combining the colors of the <see cref="Surfer.Pen">Pen</see>
		/// and the colors present on the screen using the logical OR operator.
		/// </summary>
		NotMergePen			=	2,
		/// <summary>
		/// Combination of the colors common to both the <see cref="Surfer.Pen">Pen</see> and on the screen.
		/// </summary>
		MaskNotPen			=	3,
		/// <summary>
		/// Inverse of the
		/// <see cref="DrawMode.CopyPen">CopyPen</see> color.
		/// </summary>
		NotCopyPen			=	4,
		/// <summary>
		/// Combination of the colors common to both the
		/// <see cref="Surfer.Pen">Pen</see>
		/// and its inverse.
		/// </summary>
		MaskPenNot			=	5,
		/// <summary>
		/// Inverse of the screen color.
		/// </summary>
		Invert				=	6,
		/// <summary>
		/// Combination of the colors in the
		/// <see cref="Surfer.Pen">Pen</see>
		/// and in the screen, but not in both.
		/// </summary>
		XorPen				=	7,
		/// <summary>
		/// Inverse of the <see cref="DrawMode.MaskPen">MaskPen</see> color.
		/// </summary>
		NotMaskPen			=	8,
		/// <summary>
		/// Combination of the colors common to both the
		/// <see cref="MetaDraw2.MetaDraw.Pen">Pen</see>
		/// and the screen.
		/// </summary>
		MaskPen				=	9,
		/// <summary>
		/// Inverse of the
		/// <see cref="DrawMode.XorPen">XorPen</see> color.
		/// </summary>
		NotXorPen			=	10,
		/// <summary>
		/// Unchanged.
		/// </summary>
		Nop					=	11,
		/// <summary>
		/// Combination of the screen color and the inverse of the
		/// <see cref="MetaDraw2.MetaDraw.Pen">Pen</see> color.
		/// </summary>
		MergeNotPen			=	12,
		/// <summary>
		/// The <see cref="MetaDraw2.MetaDraw.Pen">Pen</see> color.
		/// </summary>
		CopyPen				=	13,
		/// <summary>
		/// Combination of the <see cref="Surfer.Pen">Pen</see> color and the inverse of the screen color.
		/// </summary>
		MergePenNot			=	14,
		/// <summary>
		/// Combination of the <see cref="MetaDraw2.MetaDraw.Pen">Pen</see>
		/// color and the screen color.
		/// </summary>
		MergePen			=	15,
		/// <summary>
		/// White.
		/// </summary>
		Whiteness			=	16
	}

	/// <summary>
	/// Constants for container drawing styles.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants for container drawing styles")]
	public enum OpenDrawStyle
	{
		/// <summary>
		/// Normal type of container drawing.
		/// </summary>
		Full				=	0,	
		/// <summary>
		/// Without internal contents.
		/// </summary>
		Container			=	1,
		/// <summary>
		/// Like a Container, but with hatched area inside.
		/// </summary>
		Hatched				=	2
	}

	/// <summary>
	/// Constants for text alignment.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Description("Constants for horizontal text alignment")]
	public enum TextHAlign
	{
		/// <summary>
		/// Text box border set to the whole size of the box.
		/// </summary>
		Left				=	0,	
		/// <summary>
		/// Text box center coincides with the text center.
		/// </summary>
		Center				=	1,
		Right				=	2	
	}
	/// <summary>
	/// Constants for text alignment (vertical).
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants for vertcal text alignment")]
	public enum TextVAlign
	{
		/// <summary>
		/// Text box border set to the whole size of the box.
		/// </summary>
		Top					=	0,
		/// <summary>
		/// Text box center coincides with the text center.
		/// </summary>
		Center				=	1,
		/// <summary>
		/// Lower text box border is set to the baseline.
		/// </summary>
		Bottom				=	2,
		Baseline			=	3
	}
	/// <summary>
	/// Constants for the text object type.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants for the text object styles")]
	public enum TextStyle
	{
		/// <summary>
		/// Usual one text string.
		/// </summary>
		Standard			=	0,
		/// <summary>
		/// Normal format text, (word breaks occur).
		/// </summary>
		Bounded				=	1,
		/// <summary>
		/// Normal format text, but line breaks are not added.
		/// </summary>
		Multiline			=	2,
		/// <summary>
		/// Normal format text box is filling with white.
		/// </summary>
		Boxed				=	3
	}

	/// <summary>
	/// Constants for auto scaling mode.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Description("Constants determine scaling mode")]
	public enum AutoScaleMode
	{
		/// <summary>
		/// Use user's properties.
		/// </summary>
		User				=	0,
		/// <summary>
		/// Form size is changing to picture's size.
		/// </summary>
		Resize				=	1,
		/// <summary>
		/// Picture is scaling to form's size.
		/// </summary>
		FitToWindow			=	2,
		/// <summary>
		/// Picture is resized to it's original size.
		/// </summary>
		Original			=	3
	}

	/// <summary>
	/// Constants for scale units.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Description("Constants determine scale units for properties")]
	public enum ScaleUnits
	{
		/// <summary>
		/// 1 inch = 1440 twips = 72 points = 25.4 millimeters = 2.54 centimeters, so 1 point is 20
		/// twips. Pixels depend on the display resolution: at 96 dots per inch, one pixel is 15
		/// twips. The IEventSink coordinates are in twips.
		/// </summary>
		Pixels				=	0,
		Twips				=	1,
		Points				=	2,
		Inches				=	3,
		Millimeters			=	4,
		Centimeters			=	5
	}

	/// <summary>
	/// Constants for editing modes.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	public enum EditMode
	{
		/// <summary>
		/// The shape modes from Line (1) to Text (10), plus Image (12), Bezier (14) and DimLine
		/// (22), have the same numbers as the ObjectTypes members of the same names. Renumbering
		/// either enum breaks that match.
		/// </summary>
		View				=	0,
		Line				=	1,
		Rectangle			=	2,
		RoundRect			=	3,
		Ellipse				=	4,
		Arc					=	5,
		Pie					=	6,
		Chord				=	7,
		Polyline			=	8,
		Polygon				=	9,
		Text				=	10,
		Edit				=	11,
		/// <summary>
		/// Select has the same value as Edit (11), so both names denote one mode, and a switch over
		/// EditMode cannot have a separate case for each.
		/// </summary>
		Select				=	11,
		Image				=	12,
		Rotate				=	13,
		Bezier				=	14,
		DimLine				=	22,
		LinkLine			=	23,
		Zoom				=	24,
		LinkPoly			=	25
	}

	/// <summary>
	/// Constants for MousePointer property
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants determine mouse pointers")]
	public enum MousePointer
	{
		Default				=	0,
		/// <summary>
		/// Normal arrow
		/// </summary>
		Arrow				=	1,
		Cross				=	2,
		/// <summary>
		/// I-Beam editing
		/// </summary>
		HBeam				=	3,
		/// <summary>
		/// Defined by Icon property
		/// </summary>
		Icon				=	4,
		/// <summary>
		/// Resize four-way
		/// </summary>
		Size				=	5,
		SizeNESW			=	6,
		SizeNS				=	7,
		SizeNWSE			=	8,
		SizeWE				=	9,
		UpArrow				=	10,
		HourGlass			=	11,
		NoDrop				=	12,
		/// <summary>
		/// User defined
		/// </summary>
		User				=	15,
		/// <summary>
		/// Scroll around
		/// </summary>
		Scroll				=	17,
		HotSpot				=	18,
		/// <summary>
		/// Pen for drawing
		/// </summary>
		DrawPen				=	19,
		/// <summary>
		/// Cursor for editing
		/// </summary>
		EdStart				=	20,
		Edit				=	31,
		MoveObj				=	50,
		/// <summary>
		/// Moving point
		/// </summary>
		MovePoint			=	51,
		/// <summary>
		/// Add point
		/// </summary>
		AddPoint			=	52,
		RotateObj			=	53,
		/// <summary>
		/// Cross plus arrows
		/// </summary>
		Move				=	16,
		ScrollAll			=	64,
		/// <summary>
		/// LinkDst (70) is declared before LinkSrc (69), and Move (16) sits further down among the
		/// 50s. The numbers are not contiguous, so pointers cannot be stepped through by
		/// arithmetic.
		/// </summary>
		LinkDst				=	70,
		LinkSrc				=	69,
		ZoomIn				=	80,
		ZoomOut				=	81
	}
	/// <summary>
	/// Constants for objects in events parameters.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Reserved handles for the Current property")]
	public enum ObjHandle
	{
		/// <summary>
		/// Invalid object handle.
		/// </summary>
		Null				=	0,
		/// <summary>
		/// Object is not assosiated with a current container.
		/// </summary>
		Selected			=	2,
		/// <summary>
		/// Attributes buffer (search the <see cref="MetaDraw2.MetaDraw.BrushesTemplate">BrushesTemplate</see> descriptions).
		/// </summary>
		SelAttr				=	3,
		/// <summary>
		/// Current attributes (used by a drawing process).
		/// </summary>
		Current				=	4,
		/// <summary>
		/// Current container.
		/// </summary>
		Container			=	1,
		/// <summary>
		/// CurrAttr and Default both equal Current (4). Enum.ToString and Enum.GetName on the value
		/// 4 return only one of these names, so compare values rather than names.
		/// </summary>
		CurrAttr			=	4,
		/// <summary>
		/// Main container.
		/// </summary>
		MainContainer		=	5,
		Default				=	4,
		/// <summary>
		/// IMetaDrawImg interface object.
		/// </summary>
		Image				=	6,
		/// <summary>
		/// Valid object (internal use only).
		/// </summary>
		Valid				=	10		
	}

	/// <summary>
	/// Constants for object's movements.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Description("Object move commands")]
	public enum LinkIndex
	{
		/// <summary>
		/// All control points are moving.
		/// </summary>
		Both				=	3,
		/// <summary>
		/// Label center is moving.
		/// </summary>
		Label				=	2,
		/// <summary>
		/// Central control point is moving.
		/// </summary>
		Center				=	4,
		/// <summary>
		/// Only ending point is moving.
		/// </summary>
		End					=	1,
		/// <summary>
		/// Beginning point is moving.
		/// </summary>
		Start				=	0
	}

	/// <summary>
	/// MetaDraw link styles.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Link styles")]
	public enum LinkStyle
	{
		/// <summary>
		/// First point end style is arc.
		/// </summary>
		Ellipse				=	4,
		/// <summary>
		/// First point end style is rectangle.
		/// </summary>
		Rectangle			=	1,
		/// <summary>
		/// No link point style.
		/// </summary>
		None				=	0,
		/// <summary>
		/// First point end style is cross.
		/// </summary>
		Cross				=	10,		
		/// <summary>
		/// First point end style is perpendicular arrow.
		/// </summary>
		PerArrow			=	9,		
		/// <summary>
		/// First point end style is perpendicular line.
		/// </summary>
		PerLine				=	8,		
		/// <summary>
		/// First point end style is filled arrow.
		/// </summary>
		FillArrow			=	7,		
		/// <summary>
		/// First point end style is stealth arrow.
		/// </summary>
		StealthArrow		=	6,		
		/// <summary>
		/// First point end style is open arrow.
		/// </summary>
		OpenArrow			=	5,		
		/// <summary>
		/// First point end style is octagon.
		/// </summary>
		Octagon				=	3,		
		/// <summary>
		/// First point end style is diamond.
		/// </summary>
		Diamond				=	2		
	}

	/// <summary>
	/// Constants for marker type.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Marker types")]
	public enum MarkerType
	{
		/// <summary>
		/// Resize with rectangles.
		/// </summary>
		Selection		=	0,
		/// <summary>
		/// Multiselect resize.
		/// </summary>
		MultiSelection	=	1,
		/// <summary>
		/// Control points resize.
		/// </summary>
		Points			=	2,
		/// <summary>
		/// Fixed link style.
		/// </summary>
		FixedLink		=	3,
		/// <summary>
		/// Flexible link style.
		/// </summary>
		AutoLink		=	4
	}

	/// <summary>
	/// Constants determine grid style.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Description("Constants determine grid style")]
	public enum GridStyle
	{
		/// <summary>
		/// Grid is dots.
		/// </summary>
		Dots				=	0,		
		/// <summary>
		/// Grid is lines.
		/// </summary>
		Solid				=	1,		
		/// <summary>
		/// Grid is dotted.
		/// </summary>
		Dotted				=	2,		
		/// <summary>
		/// Grid is dashed.
		/// </summary>
		Dashed				=	3		
	}

	/// <summary>
	/// Constants determine grid view
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Description("Constants determine grid view")]
	public enum GridView
	{
		/// <summary>
		/// No grid view.
		/// </summary>
		None				=	0,		
		/// <summary>
		/// Grid under objects.
		/// </summary>
		Under				=	1,		
		/// <summary>
		/// Grid above objects.
		/// </summary>
		Above				=	2		
	}

	/// <summary>
	/// Constants determine scrollbars types.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Description("Constants determine scrollbars types")]
	public enum ScrollBarStyle
	{
		/// <summary>
		/// No scrollbars.
		/// </summary>
		None				=	0,
		/// <summary>
		/// 'Thumbtrack' style.
		/// </summary>
		Auto				=	1,
		/// <summary>
		/// Provided for compatability with MetaDraw 1.1.
		/// </summary>
		Always				=	2,
		/// <summary>
		/// Provided for compatability with MetaDraw 1.1.
		/// </summary>
		Auto95				=	3,
		/// <summary>
		/// Provided for compatability with MetaDraw 1.1.
		/// </summary>
		Always95			=	4
	}

	/// <summary>
	/// Constants used in the <see cref="MetaDraw2.MetaDraw.Change">Change</see> event parameter.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants used in the Change event parameter")]
	public enum ChangeType
	{
		/// <summary>
		/// These are a plain sequence, not the EventMasks bits that enable them. Grouped is 8 here
		/// while its mask is EventMasks.ObjectGrouped, 0x0800, so a cast from ChangeType to
		/// EventMasks yields 8, which is no defined mask bit.
		/// </summary>
		None				=	0,
		/// <summary>
		/// Objects were selected.
		/// </summary>
		Selection			=	1,
		/// <summary>
		/// New object was added.
		/// </summary>
		Added				=	2,
		/// <summary>
		/// Object was moved.
		/// </summary>
		Moved				=	3,
		/// <summary>
		/// Object was resized.
		/// </summary>
		Resized				=	4,
		/// <summary>
		/// Object was edited.
		/// </summary>
		Changed				=	6,
		/// <summary>
		/// Object was deleted.
		/// </summary>
		Deleted				=	7,
		/// <summary>
		/// Objects were grouped.
		/// </summary>
		Grouped				=	8,
		/// <summary>
		/// Formed group was broken.
		/// </summary>
		Ungrouped			=	9,
		/// <summary>
		/// Objects were rotated.
		/// </summary>
		Rotated				=	10,
		/// <summary>
		/// New format was finished.
		/// </summary>
		Completed			=	11,
		/// <summary>
		/// Objects were edited.
		/// </summary>
		Edited				=	12,
		/// <summary>
		/// Object was canceled.
		/// </summary>
		Canceled			=	13,
		/// <summary>
		/// A container is opened/closed.
		/// </summary>
		Open				=	5
	}

	/// <summary>
	/// Constants for exporting methods.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Constants exporting options")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum ExportFlags
	{
		/// <summary>
		/// Clip export to the current rectangle.
		/// </summary>
		Clipping			=	1,		
		/// <summary>
		/// Export to the rectangle.
		/// </summary>
		ExportRect			=	2,		
		/// <summary>
		/// Use object's type during export.
		/// </summary>
		UseType				=	4,		
		/// <summary>
		/// Default is zero and means that no flag is set. (flags &amp; Default) is always zero, so
		/// test for it with equality.
		/// </summary>
		Default				=	0,		
		/// <summary>
		/// Uses initial zoom.
		/// </summary>
		Zoom				=	8,		
		Transparent			=	16,
		Pixels				=	32,		
		/// <summary>
		/// Export only objects with Visible flag.
		/// </summary>
		Visible				=	256,
		/// <summary>
		/// Export background color.
		/// </summary>
		Background			=	512,
		/// <summary>
		/// Export a screen data.
		/// </summary>
		Bitmap				=	128,	
		Printing			=	64		
	}
	/// <summary>
	/// Autoscroll direction.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum ScrollType
	{
		/// <summary>
		/// No scroll.
		/// </summary>
		None				=	0,
		Right				=	1,
		Left				=	8,			
		/// <summary>
		/// Reverse scroll direction.
		/// </summary>
		Reverse				=	4,		
		/// <summary>
		/// Wheel button direction.
		/// </summary>
		LReverse			=	16,	
		Middle				=	2,	
		/// <summary>
		/// RightMiddle is Right (1) | Middle (2) = 3. Left at 8 sits above Reverse at 4, so the
		/// values do not follow declaration order.
		/// </summary>
		RightMiddle			=	3,
		/// <summary>
		/// Wheel button direction scrolling.
		/// </summary>
		Wheel				=	32,
		/// <summary>
		/// Wheel button direction scrolling with zooming.
		/// </summary>
		WheelZoom			=	64	
	}

	/// <summary>
	/// Link style flags.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Link style flags")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum LinkFlags
	{
		/// <summary>
		/// No style flags.
		/// </summary>
		None				=	0,
		Short				=	2,
		/// <summary>
		/// Upside-down link.
		/// </summary>
		Inverted			=	8,
		/// <summary>
		/// Filled link.
		/// </summary>
		Filled				=	4		
	}

	/// <summary>
	/// Constants for object's shadow types.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Object's shadow styles")]
	public enum ObjShadow
	{
		/// <summary>
		/// No explicit values are given, so these are 0 to 3 in declaration order. Inserting or
		/// reordering a member changes the numbers that are stored or passed through COM.
		/// </summary>
		None,
		Light,
		Normal,
		Solid
	}

	/// <summary>
	/// Link types.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Action types")]
	public enum LinkType
	{
		Straight			=	0,
		/// <summary>
		/// Bended lines.
		/// </summary>
		Segmented			=	1				
	}

	/// <summary>
	/// Constants for joining objects action.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Action types")]
	public enum Actions
	{
		/// <summary>
		/// Join object into new container.
		/// </summary>
		Group				=	0,
		/// <summary>
		/// Divide new container (reverse of <see cref="MetaDraw2.Actions.Group">Group</see> action).
		/// </summary>
		Ungroup				=	1,
		SendBack			=	2,		
		MoveFront			=	3,		
		OneDown				=	4,		
		OneUp				=	5,		
		FlipHorz			=	6,		
		FlipVert			=	7,		
		RotateLeft			=	8,		
		RotateRight			=	9,
		ImageInsert			=	10,
		ImageCopy			=	11,
		ImagePicture		=	12,
		ImageSwap			=	13,
		Duplicate			=	14
	}

	/// <summary>
	/// Constants for update rotation.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Rotation types")]
	public enum RotateType
	{
		/// <summary>
		/// ToLeft and ToRight are 0 and 1, unlike Actions.RotateLeft (8) and Actions.RotateRight
		/// (9), so a cast between the two enums gives the wrong member.
		/// </summary>
		ToLeft				=	0,		
		ToRight				=	1,		
		To180				=	2		
	}

	/// <summary>
	/// Constants for line style.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Constants for LineStyle attribute")]
	public enum LineStyle
	{
		/// <summary>
		/// The values 0 to 6 name one pen style each and are not bits, even though the enum is
		/// marked [Flags]; only fClosed and the members above it are flag bits. Read the style part
		/// as value &amp; 0x0F: DashDot | fClosed | fEndCapFlat = 3 + 16 + 512 = 531, and 531 &amp;
		/// 0x0F = 3. HasFlag misleads here, because DashDot (3) contains the bits of Dash (1) and
		/// Dot (2), and Solid (0) is contained in every value.
		/// </summary>
		Solid				=	0,
		Dash				=	1,
		Dot					=	2,
		DashDot				=	3,
		DashDotDot			=	4,
		Null				=	5,
		InsideFrame			=	6,
		fClosed				=	16,		
		fEndCapSquare		=	256,	
		fEndCapFlat			=	512,	
		fCornerBevel		=	4096,	
		fCornerSquare		=	8192	
	}

	/// <summary>
	/// Constants for painting method.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants for painting method")]
	public enum RepaintType
	{
		Normal				=	0,		
		Buffered			=	1		
	}

	/// <summary>
	/// Constants for gradient style.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Link styles")]
	public enum GradientStyle
	{
		None				=	0,
		LeftToRight			=	1,
		TopToBottom			=	2,
		CenterHorz			=	3,
		CenterVert			=	4
	}

	/// <summary>
	/// Constants for fill style types.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants for FillStyle attribute")]
	public enum FillStyle
	{
		Solid				=	0,
		Transparent			=	1,
		Horizontal			=	2,
		Vertical			=	3,
		FDiagonal			=	4,
		BDiagonal			=	5,
		Cross				=	6,
		DiagCross			=	7,
		Pattern				=	8,
		Gradient			=	9,
		/// <summary>
		/// Filled is 256, clear of the style values 0 to 9, so value &amp; 256 separates it from
		/// the style. Without [Flags], a combined value prints as a number rather than as member
		/// names.
		/// </summary>
		Filled				=	256		
	}

	/// <summary>
	/// Constants for clipboard formats.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Clipboard Formats")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum ClipboardFormat
	{
		None				=	0,
		/// <summary>
		/// MetaDraw object format.
		/// </summary>
		MetaDraw			=	1,
		/// <summary>
		/// Bitmap format.
		/// </summary>
		Bitmap				=	2,
		Metafile			=	16,
		EnhMetafile			=	32,
		Dib					=	4,
		Palette				=	8,
		Tiff				=	64,
		/// <summary>
		/// File list format.
		/// </summary>
		DataFiles			=	128,
		Clear				=	256
	}

	/// <summary>
	/// Change coords options.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Change coordinates options")]
	public enum ChangeCoordsFlags
	{
		/// <summary>
		/// Logical is zero, the absence of Pixels. Pixels (0x04) has the same value as in
		/// CoordType, SetParamsFlags, MoveFlags and InRectFlags, and Partly (0x2000) the same as in
		/// OverlappedFlags and InRectFlags.
		/// </summary>
		Logical				=	0,
		Pixels				=	0x04,
		Partly				=	0x2000,
		DontRemove			=	0x1000,
		SameOrigin			=	0x4000
	}

	/// <summary>
	/// Constants for background picture alignment.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Link styles")]
	public enum BackPictureAlignments
	{
		/// <summary>
		/// Values 0 to 8 are the horizontal position times three plus the vertical position, with
		/// Left/Center/Right as 0/1/2 and Top/Middle/Bottom as 0/1/2. RightBottom is 2 × 3 + 2 = 8.
		/// Stretch and Tile follow at 9 and 10. This is not a flags enum, so members are not
		/// combined.
		/// </summary>
		LeftTop				=	0x0000,
		LeftMiddle			=	0x0001, 
		LeftBottom			=	0x0002, 
		CenterTop			=	0x0003, 
		CenterMiddle		=	0x0004,	
		CenterBottom		=	0x0005, 
		RightTop			=	0x0006, 
		RightMiddle			=	0x0007, 
		RightBottom			=	0x0008, 
		Stretch				=	0x0009, 
		Tile				=	0x000a	
	}

	/// <summary>
	/// Constants for background style.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants for BackStyle attribute")]
	public enum BackStyle
	{
		Transparent			=	0,
		Opaque				=	1
	}

	/// <summary>
	/// Flags for MDC object's modification.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Modification flags")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum ModificationFlags
	{
		/// <summary>
		/// Don't use object's border size.
		/// </summary>
		DontUseBorderSize	=	0x00000001,
		/// <summary>
		/// Coordinates are not relative to current origin.
		/// </summary>
		RealCoords			=	0x00000002,
		/// <summary>
		/// Avoid clipping by current rectangle.
		/// </summary>
		NoTextClip			=	0x00000004,
		/// <summary>
		/// Modify an object as though it were not a selected part of the group.
		/// </summary>
		GroupCurrent		=	0x00000008,
		/// <summary>
		/// Don't check object's border during hit test operation.
		/// </summary>
		HitThrough			=	0x00000010,
		/// <summary>
		/// Resize single selected object.
		/// </summary>
		ResizeSingle		=	0x00000020,
		/// <summary>
		/// Default is zero, the absence of every flag; test for it with equality, not with a mask.
		/// </summary>
		Default				=	0x00000000
	}

	/// <summary>
	/// Flags for GetPictureFromObject method.
	/// </summary>
	[ComVisible(true)]
	[Serializable]	
	[Flags]
	
	[Description("Additional flags for picture manipulating")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum PictureFlags
	{
		SolidMetafile		=	1,			// Fill with solid brush for metafile
		SolidEnhMetafile	=	2,			// Fill with solid brush for enhmetafile
		SolidMetafiles		=	3,			// OR of both flags above
		PicBackground		=	0x0010,		// Don't draw transparent background
		PicFullBack			=	0x0020,		// Draw full back
		StretchBrush		=	0x0040,		// Stretch brush to fill size
		InvertDXF			=	0x0080,		// Invert image when saving to DXF format
		HideInvisible		=	0x0100,		// Hide invisible objects in DXF file
		DXFDefaultLimits	=	0x0200,		// Use ACAD default limits in DXF file
		DXFVersion14		=	0x0400,		// Use 14 DXF version
		LargeBrush			=	0x1000,			// Use large brushes (1024 pixels)
		PictureClip			=	0x2000,		// Clip to the picture frame (GetPictureFromObject)
		ConvertRotated		=	0x4000		// Take into account rotated objects (ConvertFromDXF)
	}

	/// <summary>
	/// Constants for picture type.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants determine a type of picture")]
	public enum PictureType
	{
		/// <summary>
		/// None is -1, so it stays distinct from Default (0), the value a zero-initialized field
		/// holds.
		/// </summary>
		None				=	-1,
		Default				=	0,
		/// <summary>
		/// Picture is a bitmap.
		/// </summary>
		Bitmap				=	1,
		/// <summary>
		/// Metafile picture.
		/// </summary>
		Metafile			=	2,			
		/// <summary>
		/// Icon picture.
		/// </summary>
		Icon				=	3,
		/// <summary>
		/// The values are not contiguous: EnhMetafile 4 jumps to DXF 13, and MetaDraw 10 is
		/// declared last, so a range check on the number does not group related types.
		/// </summary>
		EnhMetafile			=	4,		
		DXF					=	13,		
		JPEG				=	14,		
		GIF					=	15,		
		PNG					=	20,		
		TIFF				=	21,		
		/// <summary>
		/// Native MetaDraw picture (MDS file).
		/// </summary>
		MetaDraw			=	10
	}

	/// <summary>
	/// Constants for setting picture procedure.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Clipboard Formats")]
	public enum PictureSource
	{
		/// <summary>
		/// Picture taken from <see cref="MetaDraw2.MetaDraw.Picture">Picture</see> property.
		/// </summary>
		Picture					=	0,
		/// <summary>
		/// Picture taken from <see cref="MetaDraw2.MetaDraw.Image">Image</see> property.
		/// </summary>
		PictureImage			=	1,
		/// <summary>
		/// Picture taken from <see cref="MetaDraw2.MetaDraw.PictureClip">PictureClip</see> property.
		/// </summary>
		PictureClip				=	2,
		/// <summary>
		/// Picture's type defined by property's current state.
		/// </summary>
		ByCurrent				=	3,
		/// <summary>
		/// Use picture's type defined by clipboard.
		/// </summary>
		CheckClbrFormats		=	3,
		/// <summary>
		/// Picture taken from <see cref="MetaDraw2.MetaDraw.BackPicture">BackPicture</see> property.
		/// </summary>
		BackPicture				=	4,
		/// <summary>
		/// Picture taken from fill pattern in
		/// <see cref="MetaDraw2.MetaDraw.BrushesTemplate">BrushesTemplate</see>
		/// by index <see cref="MetaDraw2.MetaDraw.FillPatternIndex">FillPatternIndex</see>.
		/// </summary>
		FillPattern				=	5,
		/// <summary>
		/// Picture taken from MouseCursor property.
		/// </summary>
		MouseCursor				=	6
	}

	/// <summary>
	/// MetaDraw's objects types.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("MetaDraw objects types")]
	public enum ObjectTypes
	{
		/// <summary>
		/// Declaration order is not value order here: Bezier (14) comes before Text (10), and
		/// PolyPolygon (15) ends the first block. Enum.GetValues returns the members sorted by
		/// value, not in this order.
		/// </summary>
		Container			=	0,
		Line				=	1,
		Rectangle			=	2,
		RoundRect			=	3,
		Ellipse				=	4,
		Arc					=	5,
		Pie					=	6,
		Chord				=	7,
		Polyline			=	8,
		Polygon				=	9,
		Bezier				=	14,
		Text				=	10,
		Bitmap				=	11,
		Image				=	12,	
		Picture				=	13,	
		SolidPicture		=	16,	
		FloodFill			=	19,	
		Link				=	21,		
		DimLine				=	22,	
		PolyLink			=	23,	
		PolyPolygon			=	15,	
		

		/* Standard geometric shapes */
		Triangle			=	30,
		Diamond				=	31,
		Pentagon			=	32,
		Star				=	33,
		Hexagon				=	34,
		Octagon				=	35
	}

	/// <summary>
	/// Flags for the FindTags procedure.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Find Tags options")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum FindTagsFlags
	{
		/// <summary>
		/// The low bits from Cursor 0x0001 to Visible 0x0020 have the same values as the ObjStatus
		/// flags of the same names.
		/// </summary>
		HotSpot				=	0x0002,
		Click				=	0x0004,
		WebURL				=	0x0008,
		Selected			=	0x0010,
		Visible				=	0x0020,
		Current				=	0x0200,		
		Recurse				=	0x0400,		
		Invert				=	0x0800,		
		Exact				=	0x1000,		
		MatchCase			=	0x2000,		
		Cursor				=	0x0001,		
		Next				=	0x0100,		
		Select				=	0x4000,		
		/// <summary>
		/// Deselect is 0x4010, which is Select (0x4000) combined with Selected (0x0010). A test of
		/// (flags &amp; Select) != 0 is also true for Deselect, so compare both bits together to
		/// tell the two apart.
		/// </summary>
		Deselect			=	0x4010,	
		/// <summary>
		/// First is zero, so it is what remains when Next (0x0100) is absent. (flags &amp; First)
		/// is always zero and cannot test for it.
		/// </summary>
		First				=	0x0000		
	}

	/// <summary>
	/// Flags for the Hit test procedure.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Hit Test options")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum HitTestFlags
	{
		HotSpot				=	0x0002,
		Click				=	0x0004,
		WebURL				=	0x0008,
		Selected			=	0x0010,
		Visible				=	0x0020,
		Current				=	0x0200,
		Recurse				=	0x0400,
		Invert				=	0x0800,
		/// <summary>
		/// Logical shares 0x1000 with FindTagsFlags.Exact; apart from that the two flag sets match
		/// value for value, including Deselect = Select | Selected.
		/// </summary>
		Logical				=	0x1000,
		Cursor				=	0x0001,
		Next				=	0x0100,
		Select				=	0x4000,
		Deselect			=	0x4010,	
		First				=	0x0000	
	}

	/// <summary>
	/// MDC client sizes flags.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Client sizes flags")]
	public enum ClientFlags
	{
		/// <summary>
		/// Default is zero, meaning neither NoScrollbars nor Pixels is set.
		/// </summary>
		Default				=	0,
		/// <summary>
		/// Client size doesn't include scroll bars.
		/// </summary>
		NoScrollbars		=	0x0001,		
		/// <summary>
		/// Client size is defined in pixel coordinates.
		/// </summary>
		Pixels				=	0x0002		
	}

	/// <summary>
	/// MDC set parms flags.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Set params flags")]
	public enum SetParamsFlags
	{
		Logical				=	0x0000,
		LocalLogic			=	0x0002,
		Pixels				=	0x0004,
		Add					=	0x0010
	}

	/// <summary>
	/// MDC move cursor flags.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Clipboard Formats")]
	public enum MoveFlags
	{
		Logical				=	0x0000,
		LocalLogic			=	0x0002,
		Pixels				=	0x0004,
		Set					=	0x1000,
		Check				=	0x2000,
		/// <summary>
		/// Change is 0x3000, the union of Set 0x1000 and Check 0x2000, so a test for Set or Check
		/// alone is also true for Change.
		/// </summary>
		Change				=	0x3000		
	}

	/// <summary>
	/// MDC object flags. 
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	[Flags]
	
	[Description("Constants for editing flags")]
	public enum EditFlags
	{
		None				=	0x0000,
		Select				=	0x0001,		
		SelShift			=	0x0002,		
		SelGroup			=	0x0004,		
		DrawSceleton		=	0x0008,		
		Resize				=	0x0020,		
		/// <summary>
		/// Move (0x10) is declared after Resize (0x20); the values, not the order, define the bits.
		/// </summary>
		Move				=	0x0010,		
		Open				=	0x0040,
		KeepRatio			=	0x0080,		
		KeepObject			=	0x0100,		
		EditShape			=	0x0200,		
		DontScroll			=	0x0400,		
		PolyFreeHand		=	0x0800,		
		AutoLink			=	0x1000,		
		FreeLink			=	0x2000,		
		NoNullLink			=	0x4000,		
		AutoRoute			=	0x8000,		
		SelShiftEx			=	0x10000,			
		/// <summary>
		/// All is -1, which sets every bit, including bits no member names. SelShiftEx at 0x10000
		/// needs more than 16 bits.
		/// </summary>
		All					=	    -1			
	}

	/// <summary>
	/// Flags for location manipulations.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Coordinates modificators")]
	public enum CoordType
	{
		/// <summary>
		/// Logic is zero, so it is what remains when neither LogicLocal nor Pixels is set.
		/// </summary>
		Logic				=	0,
		LogicLocal			=	2,
		Pixels				=	0x04,
		Rotated				=	0x200
	}

	/// <summary>
	/// Flags for linking manipulations.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Link coords modificators")]
	public enum LinkCoords
	{
		/// <summary>
		/// The first four values match CoordType member for member; Offset and Default add bits
		/// 0x1000 and 0x2000. Default here is a flag bit, not zero.
		/// </summary>
		Logic				=	0,
		LogicLocal			=	2,
		Pixels				=	0x04,
		Rotated				=	0x200,
		Offset				=	0x1000,
		Default				=	0x2000	
	}

	/// <summary>
	/// Flags for MDC objects's status.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Object status flags")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum ObjStatus
	{
		None				=	0x0000,
		/// <summary>
		/// All is 0x003f = Cursor 1 + HotSpot 2 + Click 4 + WebURL 8 + Selected 0x10 + Visible
		/// 0x20. LabelAngle, FixedBorder, Resizible and DblClick lie above it and are not included
		/// in All.
		/// </summary>
		All					=	0x003f,
		HotSpot				=	0x0002,
		Click				=	0x0004,
		WebURL				=	0x0008,
		Selected			=	0x0010,
		Visible				=	0x0020,
		LabelAngle			=	0x0040,
		FixedBorder			=	0x0080,
		Resizible			=	0x0100,
		DblClick			=	0x0400,
		Cursor				=	0x0001
	}

	/// <summary>
	/// Flags for MDC object's HotSpot events.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Object HotSpot flags")]
	[Editor(typeof(EnumFlagsEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public enum ObjHotSpot
	{
		None				=	0x0000,
		HotSpot				=	0x0002,
		Click				=	0x0004,
		WebURL				=	0x0008,
		DblClick			=	0x0400,
		Cursor				=	0x0001,
		/// <summary>
		/// All is 0x040f = Cursor 1 + HotSpot 2 + Click 4 + WebURL 8 + DblClick 0x400. Every bit
		/// here has the same value as the ObjStatus flag of the same name.
		/// </summary>
		All					=	0x040f
	}

	/// <summary>
	/// MDC object move commands.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Object move commands")]
	public enum ObjMove
	{
		/// <summary>
		/// Object's NextIndex property
		/// </summary>
		Next				=	0,
		/// <summary>
		/// Object's PrevIndex property
		/// </summary>
		Prev				=	1,
		/// <summary>
		/// 'First' object in current container.
		/// </summary>
		First				=	2,
		/// <summary>
		/// 'Last' object in current container.
		///</summary>
		Last				=	3,
		/// <summary>
		/// Current container.
		/// </summary>
		Parent				=	4,
		/// <summary>
		/// Object is the first object of current container.
		/// </summary>
		FirstChild			=	5,
		LastChild			=	6,
		/// <summary>
		/// Selected object next to the current one.
		/// </summary>
		NextSelected		=	7,
		/// <summary>
		/// Previous of selected object.
		/// </summary>
		PrevSelected		=	8,
		/// <summary>
		/// Last selected object.
		/// </summary>
		LastSelected		=	11,
		/// <summary>
		/// First selected object.
		/// </summary>
		FirstSelected		=	10,
		/// <summary>
		/// Last opened container.
		/// </summary>
		OpenContainer		=	12,
		/// <summary>
		/// <see cref="MetaDraw2.MetaDraw.MainContainer">MainContainer</see>.
		/// </summary>
		MainContainer		=	13,
		/// <summary>
		/// First object of opened container.
		/// </summary>
		FirstInCont			=	14,
		/// <summary>
		/// Last object of opened container.
		/// </summary>
		LastInCont			=	15,
		/// <summary>
		/// Container of current opened object.
		/// </summary>
		OpenObject			=	16		
	}

	/// <summary>
	/// Flags for overlapped objects search.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Objects In Rect options")]
	public enum OverlappedFlags
	{
		/// <summary>
		/// Select (0x1000) and Partly (0x2000) have the same values as in InRectFlags.
		/// </summary>
		Select				=	0x1000,
		Border				=	0x0010,
		Partly				=	0x2000,
		AllObjects			=	0x4000,
	}

	/// <summary>
	/// Flags for the InRectArray method.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	[Flags]
	
	[Description("Objects In Rect options")]
	public enum InRectFlags
	{
		Logical				=	0x0000,
		Local				=	0x0002,
		Pixels				=	0x0004,
		Partly				=	0x2000,
		Select				=	0x1000
	}

/*
 *
 * CUSTOM EVENT CLASSES
 *
 */

	/// <summary>
	/// Delegate used by the HitObject event. 
	/// </summary>
	public delegate	void	HitObjectEventHandler(object sender, HitObjectEventArgs e);
	/// <summary>
	/// Delegate used by the OnHotSpot event.
	/// </summary>
	public delegate	void	HotSpotEventHandler(object sender, HotSpotEventArgs e);

	/// <summary>
	/// Delegate used by the Change event.
	/// </summary>
	public delegate	void	ChangeEventHandler(object sender, ChangeEventArgs e);

	/// <summary>
	/// Delegate used by the Export event.
	/// </summary>
	public delegate void ExportEventHandler(object sender, ExportEventArgs e);



	/// <summary>
	/// Constants used in the <see cref="MetaDraw2.MetaDraw.Export">Export</see> event parameter.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	
	[Description("Constants used in the ExportState event parameter")]
	public enum ExportState
	{
		/// <summary>
		/// Finish is 0, which is also the value of an ExportState that was never assigned; Start is
		/// 1. The _Export sink receives state by ref, so a handler can replace it.
		/// </summary>
		Finish				=	0,
		/// <summary>
		/// Export will start.
		/// </summary>
		Start				=	1,
		/// <summary>
		/// Export is in progress.
		/// </summary>
		Process				=	2,
		/// <summary>
		/// Object is skipped.
		/// </summary>
		Skip				=	3	
	}

	/// <summary>
	/// Event sink interface.
	/// </summary>
	public interface IEventSink
	{
		/// <summary>
		/// Scroll event handler.
		/// </summary>
		void _Scroll();
		/// <summary>
		/// Change event handler.
		/// </summary>
		/// <param name="type">Event's type <see cref="ChangeType">ChangeType</see>.</param>
		void _Change(ChangeType type);
		/// <summary>
		/// HitObject event handler.
		/// </summary>
		/// <param name="X">Horizontal coordinate of mouse position (twips).</param>
		/// <param name="Y">Vertical coordinate of mouse position (twips).</param>
		void _HitObject(int X, int Y);
		/// <summary>
		/// HitObjectDouble event handler.
		/// </summary>
		/// <param name="X">Horizontal coordinate of mouse position (twips).</param>
		/// <param name="Y">Vertical coordinate of mouse position (twips).</param>
		void _HitObjectDouble(int X, int Y);
		/// <summary>
		/// OnHotSpot event handler.
		/// </summary>
		/// <param name="X">Horizontal coordinate of mouse position (twips).</param>
		/// <param name="Y">Vertical coordinate of mouse position (twips).</param>
		/// <param name="state">Action performed by mouse on hotspot.</param>
		void _OnHotSpot(int X, int Y, ref HotSpot state);
		/// <summary>
		/// Export event handler.
		/// </summary>
		/// <param name="Number">Fed objects order number.</param>
		/// <param name="state">Current state <see cref="MetaDraw2.ExportState">ExportState</see>.</param>
		void _Export(int Number, ref ExportState state);
	}
}
