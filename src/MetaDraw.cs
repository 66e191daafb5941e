/*
 * Hosts a native drawing engine inside a Windows Forms control. The pointer m_pMDraw reaches a
 * wrapper structure that holds the engine's state, and nearly every property, method and window
 * hook forwards to static Module1 functions while that pointer is non-null; otherwise it returns a
 * fixed fallback or does nothing. The handle lifecycle overrides attach the engine to the window
 * when the handle is created and detach it when the handle is destroyed. Resize, focus, key and
 * raw window messages reach the engine first, and the base class sees them only when the engine
 * does not claim them. Pictures enter through LoadPicture with a PictureSource selector, and
 * design-mode caches keep pictures assigned in the designer. Engine notifications return through
 * the underscore-prefixed sink methods, which raise .NET events stored in private delegate fields.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using System.IO;

namespace WELRONEX.MetaDraw
{
	[LicenseProvider(typeof(MetaDrawLicenseProvider))]	
	public partial class MetaDraw : Control, IEventSink, ISupportInitialize
	{
		/// <summary>
		/// Win32 style bit for a thin single-line border. The BorderStyle setter sets or clears it
		/// in the value read from GetWindowLongW index -16, the window style slot.
		/// </summary>
		private const uint WS_BORDER = 0x00800000;
		/// <summary>
		/// Win32 extended style bit for a sunken client edge. The BorderStyle setter toggles it in
		/// the value read from index -20, the extended style slot.
		/// </summary>
		private const uint WS_EX_CLIENTEDGE = 0x00000200;
		/// <summary>
		/// SetWindowPos flags that the BorderStyle setter combines. Together with the
		/// SWP_FRAMECHANGED and SWP_NOCOPYBITS flags below, they leave size, position, z-order and
		/// activation unchanged and only make Windows recompute the frame.
		/// </summary>
		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOMOVE = 0x0002;
		private const uint SWP_NOZORDER = 0x0004;
		private const uint SWP_NOACTIVATE = 0x0010;
		private const uint SWP_FRAMECHANGED = 0x0020;
		/// <summary>
		/// Makes SetWindowPos discard the old client-area bits instead of copying them, so the area
		/// is repainted after the frame changes.
		/// </summary>
		private const uint SWP_NOCOPYBITS = 0x0100;

		/// <summary>
		/// Gives the engine the first look at each window message while it exists. Three handlers
		/// are tried in a fixed order, cursor then scroll then general, and the first that returns
		/// true ends processing. A claimed message never reaches base.WndProc or the WinForms
		/// handlers behind it. Without an engine, every message goes straight to the base.
		/// </summary>
		protected override unsafe void WndProc(ref Message msg)
		{
			if (m_pMDraw != null)
			{
				// wParam is taken through ToInt32 and read as unsigned so it can be split into two
				// 16-bit halves below. For example, 0x00050002 gives a low word of 2 and a high
				// word of 5.
				uint wParam = unchecked((uint)msg.WParam.ToInt32());
				int lParam = msg.LParam.ToInt32();
				// OnSetCursor receives the message id and the low 16 bits of lParam. When it
				// claims the message, Result becomes 1; for WM_SETCURSOR a nonzero result tells
				// Windows the cursor is already set, and skipping the base keeps WinForms from
				// setting its own cursor.
				if (Module1.OnSetCursor(m_pMDraw, msg.Msg, unchecked((ushort)lParam)))
				{
					msg.Result = new IntPtr(1);
					return;
				}
				// OnScroll receives the low and high words of wParam as separate values. Unlike
				// the cursor branch, it leaves msg.Result as it was when it claims a message.
				if (Module1.OnScroll(m_pMDraw, msg.Msg, unchecked((ushort)wParam), unchecked((ushort)(wParam >> 16)))) return;
				// OnMessage receives only the message id and the full wParam; lParam is not passed
				// to it.
				if (Module1.OnMessage(m_pMDraw, msg.Msg, wParam)) return;
			}
			// Reached when there is no engine or when none of the three handlers claimed the
			// message.
			base.WndProc(ref msg);
		}

		/// <summary>
		/// Empty on purpose, so the base class never fills the client area with the background
		/// color before each paint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Binds the engine to each new window handle. The base runs first so the handle and the
		/// HandleCreated event are already in place.
		/// </summary>
		protected override unsafe void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (m_pMDraw != null)
			{
				IntPtr handle = Handle;
				// Attach receives the handle narrowed to a 32-bit int. It must run before the
				// BorderStyle assignment below, because that setter reads the window handle from
				// the wrapper's hWnd field.
				Module1.Attach(m_pMDraw, handle.ToInt32());
				// Reassigning the stored border style writes it into the new window's style bits,
				// so the chosen border also appears on a recreated handle.
				BorderStyle = m_mBorderStyle;
				// Gives the engine a reference to this control. OnHandleDestroyed sets it back to
				// null.
				Module1.SetHost(m_pMDraw, this);
			}
		}

		/// <summary>
		/// Reverses OnHandleCreated. The engine detaches and its host reference is cleared before
		/// base.OnHandleDestroyed runs, while the handle is still valid.
		/// </summary>
		protected override unsafe void OnHandleDestroyed(EventArgs e)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.Detach((TMetaDraw*)pMDraw);
				Module1.SetHost(m_pMDraw, null);
			}
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Control raises both OnResize and OnSizeChanged for a size change, and both forward to
		/// Module1.Resize, so the engine can be told twice for one change. The base runs first, so
		/// Size and ClientSize already hold the new values.
		/// </summary>
		protected override unsafe void OnResize(EventArgs e)
		{
			base.OnResize(e);
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null) Module1.Resize((TMetaDraw*)pMDraw);
		}

		/// <summary>
		/// Same forwarding as OnResize, on the SizeChanged path.
		/// </summary>
		protected override unsafe void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null) Module1.Resize((TMetaDraw*)pMDraw);
		}

		/// <summary>
		/// The engine is notified after base.OnGotFocus has raised the GotFocus event.
		/// </summary>
		protected override unsafe void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null) Module1.GotFocus((TMetaDraw*)pMDraw);
		}

		/// <summary>
		/// Empty override: the base logic, including raising CursorChanged, does not run. The shown
		/// pointer comes from the MousePointer property and the OnSetCursor path in WndProc.
		/// </summary>
		protected override void OnCursorChanged(EventArgs e)
		{
		}

		/// <summary>
		/// The engine sees the key before base.OnKeyDown raises KeyDown, so event handlers run
		/// after the engine has acted. The repeat count is always 1. The modifiers are the raw Keys
		/// bits, for example Shift 0x10000, Control 0x20000 and Alt 0x40000, so Ctrl+Shift arrives
		/// as 0x30000.
		/// </summary>
		protected override unsafe void OnKeyDown(KeyEventArgs e)
		{
			if (m_pMDraw != null)
			{
				Module1.KeyDown((TMetaDraw*)m_pMDraw, (uint)e.KeyValue, 1u, (uint)e.Modifiers);
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Mirrors OnKeyDown for key release, with the same fixed repeat count and raw modifier
		/// bits.
		/// </summary>
		protected override unsafe void OnKeyUp(KeyEventArgs e)
		{
			if (m_pMDraw != null)
			{
				Module1.KeyUp((TMetaDraw*)m_pMDraw, (uint)e.KeyValue, 1u, (uint)e.Modifiers);
			}
			base.OnKeyUp(e);
		}

		/// <summary>
		/// KeyPressEventArgs carries no modifier state, so the current button and key state comes
		/// from GetMouseKeysState. The typed character is passed as given.
		/// </summary>
		protected override unsafe void OnKeyPress(KeyPressEventArgs e)
		{
			if (m_pMDraw != null)
			{
				Module1.KeyPress((TMetaDraw*)m_pMDraw, e.KeyChar, 1u, Module1.GetMouseKeysState());
			}
			base.OnKeyPress(e);
		}

		/// <summary>
		/// Nothing is deferred at the start of designer initialization; EndInit does all the work.
		/// </summary>
		public virtual void BeginInit()
		{
		}

		/// <summary>
		/// Initializes the engine once, after the designer has assigned all properties. The
		/// Initialized field guards against a second Initialize when EndInit runs again or the
		/// engine is already initialized.
		/// </summary>
		public virtual unsafe void EndInit()
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				if (pMDraw->Initialized == 0)
				{
					Module1.Initialize((TMetaDraw*)pMDraw);
				}
			}
		}

		/// <summary>
		/// Routes arrow keys past WinForms keyboard preprocessing. For WM_KEYDOWN (256) or WM_KEYUP
		/// (257) carrying an arrow key, the message is sent straight to its window and true is
		/// returned. The message then counts as handled, and the base never treats the arrow as
		/// dialog navigation that would move focus. All other messages, and every message when
		/// there is no engine, take the base path.
		/// </summary>
		public override unsafe bool PreProcessMessage(ref Message msg)
		{
			if (m_pMDraw != null)
			{
				uint message = unchecked((uint)msg.Msg);
				if (message == 256 || message == 257)
				{
					// For key messages, wParam holds the virtual key code, which is compared with
					// the Keys values of the four arrows.
					uint key = unchecked((uint)msg.WParam.ToInt32());
					if (key == (uint)Keys.Up || key == (uint)Keys.Down || key == (uint)Keys.Left || key == (uint)Keys.Right)
					{
						// SendMessageW delivers the message synchronously to the original target
						// window, so it passes through WndProc. The original lParam is kept, which
						// carries the repeat count and scan code.
						Module1.SendMessageW(msg.HWnd.ToInt32(), message, key, msg.LParam.ToInt32());
						return true;
					}
				}
			}
			return base.PreProcessMessage(ref msg);
		}

		/// <summary>
		/// The choice is kept in m_mBorderStyle even when there is no engine, so OnHandleCreated
		/// can apply it later. When the engine exists, the setter rewrites the window styles
		/// directly: FixedSingle sets WS_BORDER and clears WS_EX_CLIENTEDGE, Fixed3D does the
		/// reverse, and any other value clears both.
		/// </summary>
		[MDSerializable]
		[Category("Appearance")]
		[Description("Determines control's window border style")]
		[DefaultValue(typeof(BorderStyle), "Fixed3D")]
		public unsafe BorderStyle BorderStyle
		{
			get
			{
				return m_mBorderStyle;
			}
			set
			{
				m_mBorderStyle = value;
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int hWnd = pMDraw->hWnd;
					uint style = (uint)Module1.GetWindowLongW(hWnd, -16);
					uint exStyle = (uint)Module1.GetWindowLongW(hWnd, -20);
					// Worked case: with FixedSingle, a style of 0x50010000 becomes 0x50810000
					// after the OR with 0x00800000. An extended style of 0x00000204 loses 0x200
					// and becomes 0x00000004.
					switch (value)
					{
					case BorderStyle.FixedSingle:
						style = style | WS_BORDER;
						exStyle = exStyle & ~WS_EX_CLIENTEDGE;
						break;
					case BorderStyle.Fixed3D:
						style = style & ~WS_BORDER;
						exStyle = exStyle | WS_EX_CLIENTEDGE;
						break;
					default:
						style = style & ~WS_BORDER;
						exStyle = exStyle & ~WS_EX_CLIENTEDGE;
						break;
					}
					// The values are cast back to int unchecked, so a style with the top bit set
					// keeps its bit pattern instead of throwing an overflow exception.
					Module1.SetWindowLongW(hWnd, -16, unchecked((int)style));
					Module1.SetWindowLongW(hWnd, -20, unchecked((int)exStyle));
					// New style bits reach the frame only after SetWindowPos with
					// SWP_FRAMECHANGED. The combined flags 0x0137 keep size, position, z-order and
					// activation unchanged, which is why the coordinates and the insert-after
					// handle are all zero.
					Module1.SetWindowPos(hWnd, 0, 0, 0, 0, 0, SWP_FRAMECHANGED | SWP_NOACTIVATE | SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOCOPYBITS);
				}
			}
		}
		
		/// <summary>
		/// Hidden from the designer and never serialized, so it holds only at run time.
		/// </summary>
		[Description("Determines whether or not to repaint picture after any changes")]
		[Category("Appearance")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public unsafe bool Redraw
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				// True when bit 0 of NoRedraw is clear. NoRedraw 0 gives ~0 & 1 = 1, so redraw is
				// on; 1 gives 0; 2 gives 1, because only the lowest bit is tested. With no engine
				// it reads false.
				return pMDraw != null && (~pMDraw->NoRedraw & 1) != 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					// Writes go through SetRedraw rather than the NoRedraw field, and pass the
					// positive sense: true is sent as 1.
					Module1.SetRedraw((TMetaDraw*)pMDraw, value ? 1 : 0);
				}
			}
		}

		[DefaultValue(typeof(RepaintType), "Buffered")]
		[Description("Determines the painting method for the picture")]
		[Category("Appearance")]
		[MDSerializable]
		public unsafe RepaintType Repaint
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->Repaint;
				}
				return RepaintType.Normal;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->Repaint = value;
				}
			}
		}
		
		[MDSerializable]
		[Description("Determines which part of the picture will be re-painted.")]
		[Category("Appearance")]
		[DefaultValue(typeof(OpenDrawStyle), "Full")]
		public unsafe OpenDrawStyle OpenDraw
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->OpenDraw;
				}
				return OpenDrawStyle.Full;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->OpenDraw = value;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		[MDSerializable]
		[DefaultValue(typeof(bool), "False")]
		[Description("Determines whether to show invisible objects")]
		[Category("Appearance")]
		public unsafe bool ShowInvisible
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = pMDraw->ShowNotVisible != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ShowNotVisible = value ? 1 : 0;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		/// <summary>
		/// The getter returns a fixed constant, and the assigned value is ignored. Any assignment
		/// only opens the about box, the same as ShowAboutBox. The Editor and TypeConverter
		/// attributes attach designer-side handling to this property.
		/// </summary>
		[Description("Returns version information about the MetaDraw control")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof(AboutPropEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(AboutPropConverter))]
		public unsafe int About
		{
			get
			{
				return 20004;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.ShowAboutBox(pMDraw);
				}
			}
		}
		
		[Browsable(false)]
		[Description("Determines measurement units for control's properties")]
		[DefaultValue(typeof(ScaleUnits), "Twips")]
		public unsafe ScaleUnits ScaleUnits
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ScaleUnits;
				}
				return ScaleUnits.Pixels;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ScaleUnits = value;
				}
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Return the width of control's visible area")]
		public float ClientWidth
		{
			get
			{
				return this.get_ClientWidth(ClientFlags.Default);
			}
		}
		
		[Description("Return the height of control's visible area")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float ClientHeight
		{
			get
			{
				return this.get_ClientHeight(ClientFlags.Default);
			}
		}
		
		[MDSerializable]
		[Description("Determines the type of mouse pointer, which will be used inside the control")]
		[DefaultValue(typeof(MousePointer), "Default")]
		public unsafe MousePointer MousePointer
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->MousePointer;
				}
				return MousePointer.Default;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetMousePointer((TMetaDraw*)pMDraw, (int)value);
				}
			}
		}
		
		[Description("Determines whether the picture image is automatically scaled to fit in the display window")]
		[MDSerializable()]
		[DefaultValue(typeof(AutoScaleMode), "User")]
		public unsafe AutoScaleMode AutoScale
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->AutoScale;
				}
				return AutoScaleMode.User;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetAutoScale((TMetaDraw*)pMDraw, (int)value);
				}
			}
		}

		[Description("Determines whether the picture image is automatically centered while zooming")]
		[DefaultValue(typeof(bool), "False")]
		[MDSerializable]
		public unsafe bool ZoomCentering
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = pMDraw->ZCenter != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ZCenter = value ? 1 : 0;
				}
			}
		}
		
		[Description("Determines the picture zoom factor")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public unsafe float ZoomFactor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetZoomFactor((TMetaDraw*)pMDraw);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetZoomFactor((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[DefaultValue(typeof(bool), "False")]
		[Description("Determines whether MetaDraw handles hotspot objects")]
		[MDSerializable]
		public unsafe bool HotSpots
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = pMDraw->DetectHotSpots != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetHotSpots((TMetaDraw*)pMDraw, value ? 1 : 0);
				}
			}
		}
		
		[Description("Determines the control modification flags")]
		[DefaultValue(typeof(ModificationFlags), "Default")]
		[MDSerializable]
		public unsafe ModificationFlags Modifications
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->Modifications;
				}
				return ModificationFlags.Default;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->Modifications = value;
				}
			}
		}
		
		[Description("Whether or not to show unsupported OS warning")]
		[DefaultValue(typeof(bool), "True")]
		[MDSerializable]
		public unsafe bool WarningForUnsupportedOperatingSystem
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = pMDraw->WarnUnsupportedOS != 0;
				}
				else
				{
					result = true;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->WarnUnsupportedOS = value ? 1 : 0;
				}
			}
		}
		
		[DefaultValue(typeof(PictureType), "MetaDraw")]
		[Description("Determines the type of picture to export")]
		[Category("Pictures")]
		[MDSerializable]
		public unsafe PictureType PictureType
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->PictureType;
				}
				return PictureType.Default;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->PictureType = value;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Pictures")]
		[Description("Determines whether the main type was change")]
		public unsafe bool PictureChanged
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = pMDraw->PictureChanged != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->PictureChanged = value ? 1 : 0;
				}
			}
		}
		
		[Description("Determines the X-offset of the main picture in the visible area")]
		[Category("Pictures")]
		[DefaultValue(typeof(float), "0")]
		[MDSerializable]
		public unsafe float PicXOfs
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsX(m_pMDraw, Module1.GetPicXOfs((TMetaDraw*)pMDraw));
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					// UnitsToTwipsX returns an int, so the offset reaches the engine as whole
					// twips.
					int units = Module1.UnitsToTwipsX(pMDraw, value);
					Module1.SetPicView((TMetaDraw*)m_pMDraw, units, 0);
				}
			}
		}

		[DefaultValue(typeof(float), "0")]
		[Category("Pictures")]
		[Description("Determines the Y-offset of the main picture in the visible area")]
		[MDSerializable]
		public unsafe float PicYOfs
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsY(m_pMDraw, Module1.GetPicYOfs((TMetaDraw*)pMDraw));
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsY(pMDraw,value);
					Module1.SetPicView((TMetaDraw*)m_pMDraw,units, 1);
				}
			}
		}

		[Description("Determines he visible width of the picture")]
		[DefaultValue(typeof(float), "5760")]
		[MDSerializable]
		[Category("Pictures")]
		public unsafe float PicXSize
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsX(m_pMDraw, Module1.GetPicXSize((TMetaDraw*)pMDraw));
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsX(pMDraw,value);
					Module1.SetPicView((TMetaDraw*)m_pMDraw, units, 2);
				}
			}
		}
		
		[MDSerializable]
		[Description("Determines the visible height of the picture")]
		[DefaultValue(typeof(float), "5760")]
		[Category("Pictures")]
		public unsafe float PicYSize
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsY(m_pMDraw, Module1.GetPicYSize((TMetaDraw*)pMDraw));
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsY(pMDraw,value);
					Module1.SetPicView((TMetaDraw*)m_pMDraw, units, 3);
				}
			}
		}

		[Category("Pictures")]
		[Description("Determines left picture offset in a logical coordinate system")]
		[DefaultValue(0)]
		public unsafe int PicLeft
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetPicLeft((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetPicFrame((TMetaDraw*)pMDraw, value, 0);
				}
			}
		}
		
		[DefaultValue(0)]
		[Description("Determines top picture offset in a logical coordinate system")]
		[Category("Pictures")]
		public unsafe int PicTop
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetPicTop((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetPicFrame((TMetaDraw*)pMDraw, value, 1);
				}
			}
		}

		[DefaultValue(1000)]
		[Category("Pictures")]
		[Description("Determines the picture XSize in a logical coordinate system")]
		public unsafe int PicWidth
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetPicWidth((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetPicFrame((TMetaDraw*)pMDraw,value, 2);
				}
			}
		}

		[Category("Pictures")]
		[Description("Determines the picture YSize in a logical coordinate system")]
		[DefaultValue(1000)]
		public unsafe int PicHeight
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetPicHeight((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetPicFrame((TMetaDraw*)pMDraw, value, 3);
				}
			}
		}

		[Category("Pictures")]
		[DefaultValue(typeof(float), "5760")]
		[Description("Determines the physical width of the picture")]
		public unsafe float OrigWidth
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsX(m_pMDraw, Module1.GetOrigWidth((TMetaDraw*)pMDraw));
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsX(pMDraw,value);
					Module1.SetOrigSize((TMetaDraw*)m_pMDraw, units, 0);
				}
			}
		}

		[Category("Pictures")]
		[DefaultValue(typeof(float), "5760")]
		[Description("Determines the physical height of the picture")]
		public unsafe float OrigHeight
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsY(m_pMDraw, Module1.GetOrigHeight((TMetaDraw*)pMDraw));
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsY(pMDraw, value);
					Module1.SetOrigSize((TMetaDraw*)m_pMDraw,units, 1);
				}
			}
		}
		
		[MDSerializable]
		[DefaultValue(typeof(PictureFlags), "InvertDXF")]
		[Category("Pictures")]
		[Description("Specifies some additional flags for picture manipulating")]
		public unsafe PictureFlags PictureOptions
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->PictureOptions;
				}
				return (PictureFlags)0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->PictureOptions = value;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		[MDSerializable]
		[DefaultValue(typeof(Color), "Window")]
		[Category("Background")]
		[Description("Determines the main picture background color")]
		public unsafe Color PicBackColor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.ToColor((uint)pMDraw->PicBackColor);
				}
				return Color.Black;
			}
			set
			{
				if (m_pMDraw != null)
				{
					Module1.SetPicBackColor((TMetaDraw*)m_pMDraw, Module1.ToColorRef(value));
				}
			}
		}

		[Category("Background")]
		[DefaultValue(typeof(Color), "ActiveBorder")]
		[MDSerializable]
		[Description("Determines the color of the border around the main picture")]
		public unsafe Color PicBorderColor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.ToColor((uint)pMDraw->BorderColor);
				}
				return Color.Black;
			}
			set
			{
				if (m_pMDraw != null)
				{
					Module1.SetPicBorderColor((TMetaDraw*)m_pMDraw, Module1.ToColorRef(value));
				}
			}
		}
		
		[Description("Determines the background gradient style")]
		[Category("Background")]
		[DefaultValue(typeof(GradientStyle),"None")]
		[MDSerializable]
		public unsafe GradientStyle GradientStyle
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (GradientStyle)Module1.GetGradientStyle((TMetaDraw*)pMDraw);
				}
				return GradientStyle.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetGradientStyle((TMetaDraw*)pMDraw, (int)value);
				}
			}
		}
		
		[Category("Background")]
		[DefaultValue(typeof(BackPictureAlignments), "LeftTop")]
		[MDSerializable]
		[Description("Determines the background image alignment")]
		public unsafe BackPictureAlignments BackPictureAlignment
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (BackPictureAlignments)Module1.GetBackPictureAlignment((TMetaDraw*)pMDraw);
				}
				return BackPictureAlignments.LeftTop;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetBackPictureAlignment((TMetaDraw*)pMDraw, (int)value);
				}
			}
		}
		
		[Description("Gets/Changes current edit mode")]
		[DefaultValue(typeof(EditMode), "View")]
		[MDSerializable]
		[Category("Editing")]
		public unsafe EditMode EditMode
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (EditMode)pMDraw->EditMode;
				}
				return EditMode.View;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetEditMode((TMetaDraw*)pMDraw, (int)value);
				}
			}
		}
		
		[Description("Determines the mouse sensitivity when it is clicked upon the object")]
		[DefaultValue(3)]
		[MDSerializable]
		[Category("Editing")]
		public unsafe int HitSensitivity
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->HitSensitivity;
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->HitSensitivity = (short)value;
				}
			}
		}
		
		[DefaultValue(typeof(float), "6")]
		[Description("Determines the size of selection markers (in points)")]
		[MDSerializable]
		[Category("Editing")]
		public unsafe float MarkerSize
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetMarkerSize((TMetaDraw*)pMDraw);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetMarkerSize((TMetaDraw*)pMDraw, value);
				}
			}
		}
		/// <summary>
		/// Does not consult the engine: it returns Black for every marker type. set_MarkerColor
		/// below discards both of its arguments.
		/// </summary>
		public Color get_MarkerColor(MarkerType marker)
		{
			return Color.Black;
		}
		public void set_MarkerColor(MarkerType marker, Color col)
		{
		}
		
		[MDSerializable]
		[Description("Determines mouse actions which are enabled in editing mode")]
		[DefaultValue(typeof(EditFlags), "All")]
		[Category("Editing")]
		public unsafe EditFlags EditFlags
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->Allow;
				}
				return EditFlags.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->Allow = value;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		[MDSerializable]
		[Description("Determines which events can be triggered")]
		[DefaultValue(typeof(EventMasks), "All")]
		[Category("Editing")]
		public unsafe EventMasks EventMask
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->EventMask;
				}
				return EventMasks.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->EventMask = value;
				}
			}
		}
		
		[DefaultValue(typeof(ScrollType), "RightMiddle")]
		[Description("Determines whether to allow the user to drag (scroll) the picture using the mouse")]
		[MDSerializable]
		[Category("Scrolling")]
		public unsafe ScrollType ScrollMouse
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ScrollMode;
				}
				return ScrollType.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ScrollMode = value;
				}
			}
		}

		[Description("Determines whether the picture is scrolled by the keyboard")]
		[DefaultValue(typeof(bool), "False")]
		[Category("Scrolling")]
		[MDSerializable]
		public unsafe bool ScrollKeyboard
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = pMDraw->ScrollKeyboard != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ScrollKeyboard = value ? 1 : 0;
				}
			}
		}
		
		[Description("Determines whether or not to show the scrollbars")]
		[DefaultValue(typeof(ScrollBarStyle), "Auto95")]
		[MDSerializable]
		[Category("Scrolling")]
		public unsafe ScrollBarStyle ScrollBars
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ScrollBars;
				}
				return ScrollBarStyle.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ScrollBars = value;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		[MDSerializable]
		[Description("Determines whether or not to check that the picture inside the visible area")]
		[DefaultValue(typeof(bool), "True")]
		[Category("Scrolling")]
		public unsafe bool ScrollCheck
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = pMDraw->ScrollCheck != 0;
				}
				else
				{
					result = true;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ScrollCheck = value ? 1 : 0;
				}
			}
		}
		
		[Description("Determines how to display a grid")]
		[DefaultValue(typeof(GridView), "None")]
		[MDSerializable]
		[Category("Grid")]
		public unsafe GridView GridShow
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (GridView)pMDraw->GridShow;
				}
				return GridView.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->GridShow = (short)value;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		[DefaultValue(typeof(GridStyle), "Dots")]
		[MDSerializable]
		[Category("Grid")]
		[Description("Determines the grid style")]
		public unsafe GridStyle GridStyle
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (GridStyle)pMDraw->GridStyle;
				}
				return GridStyle.Dots;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->GridStyle = (short)value;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		[MDSerializable]
		[DefaultValue(typeof(Color), "Black")]
		[Category("Grid")]
		[Description("Determines the color of the grid elements")]
		public unsafe Color GridColor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.ToColor((uint)pMDraw->GridColor);
				}
				return Color.Black;
			}
			set
			{
				if (m_pMDraw != null)
				{
					CMDrawWrapper* pMDraw = m_pMDraw;
					pMDraw->GridColor = (int)Module1.ToColorRef(value);
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		[Description("Determines whether or not to align object coordinates to the grid")]
		[DefaultValue(typeof(bool), "False")]
		[Category("Grid")]
		[MDSerializable]
		public unsafe bool GridAlign
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = pMDraw->GridAlign != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->GridAlign = value ? 1 : 0;
				}
			}
		}
		
		[Description("Determine the distance between grid markers in picture logical units")]
		[MDSerializable]
		[Category("Grid")]
		[DefaultValue(20)]
		public unsafe int GridWidth
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->GridWidth;
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->GridWidth = value;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}

		[Category("Grid")]
		[Description("Determine the distance between grid markers in picture logical units")]
		[DefaultValue(20)]
		[MDSerializable]
		public unsafe int GridHeight
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->GridHeight;
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->GridHeight = value;
					Module1.UpdateView((TMetaDraw*)pMDraw, 10, 0);
				}
			}
		}
		
		[MDSerializable]
		[Category("Export")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Determines left margin offset of the exported (printed) picture")]
		[Browsable(false)]
		public unsafe int ExportLeft
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ExportLeft;
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ExportLeft = value;
				}
			}
		}

		[Category("Export")]
		[MDSerializable]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Determines top margin offset of the exported (printed) picture")]
		[Browsable(false)]
		public unsafe int ExportTop
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ExportTop;
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ExportTop = value;
				}
			}
		}

		[Description("Determines the width of the exported (printed) picture")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Export")]
		[MDSerializable]
		public unsafe int ExportWidth
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ExportWidth;
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ExportWidth = value;
				}
			}
		}

		[Category("Export")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Description("Determines the height of the exported (printed) picture")]
		[MDSerializable]
		public unsafe int ExportHeight
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ExportHeight;
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ExportHeight = value;
				}
			}
		}

		[MDSerializable]
		[Description("Specifies a clipping area of the main picture")]
		[Category("Export")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public unsafe float ClipLeft
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsX(pMDraw, pMDraw->Clip.Left);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsX(pMDraw,value);
					m_pMDraw->Clip.Left = units;
				}
			}
		}
		
		[MDSerializable]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Specifies a clipping area of the main picture")]
		[Category("Export")]
		public unsafe float ClipTop
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsY(pMDraw, pMDraw->Clip.Top);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsY(pMDraw, value);
					m_pMDraw->Clip.Top = units;
				}
			}
		}
				
		[Category("Export")]
		[Browsable(false)]
		[Description("Specifies a clipping area of the main picture")]
		[MDSerializable]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public unsafe float ClipWidth
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsX(pMDraw, pMDraw->Clip.Width);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsX(pMDraw, value);
					m_pMDraw->Clip.Width = units;
				}
			}
		}
		
		[Description("Specifies a clipping area of the main picture")]
		[MDSerializable]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Export")]
		public unsafe float ClipHeight
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.TwipsToUnitsY(pMDraw, pMDraw->Clip.Height);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					int units = Module1.UnitsToTwipsY(pMDraw, value);
					m_pMDraw->Clip.Height = units;
				}
			}
		}
		
		[MDSerializable]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Export")]
		[Description("Determines how to export objects when printing or exporting pictures")]
		public unsafe ExportFlags ExportOptions
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ExportOptions;
				}
				return ExportFlags.Default;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ExportOptions = value;
				}
			}
		}

		[Category("Export")]
		[Browsable(false)]
		[Description("Provides a handle to a temporary Device Context that will be imported into MetaDraw later")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public unsafe int MetaDC
		{
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetMetaDC((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[Description("Determines a logical palette that is used for displaying the current picture")]
		[Category("Export")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public unsafe int Hpal
		{
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetHpal((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[Description("Specifies scale factor for imported DXF files")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Export")]
		[Browsable(false)]
		public unsafe float DXFScaleFactor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return pMDraw->ScaleFactor;
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					pMDraw->ScaleFactor = value;
				}
			}
		}
		
		[DefaultValue(typeof(DrawMode), "CopyPen")]
		[MDSerializable]
		[Category("Attributes")]
		[Description("Specifies the way in which object's attributes are combined with the colors already on the display surface")]
		public unsafe DrawMode DrawMode
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (DrawMode)Module1.GetDrawMode((TMetaDraw*)pMDraw);
				}
				return DrawMode.CopyPen;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetDrawMode((TMetaDraw*)pMDraw, (uint)value);
				}
			}
		}
		
		[Description("Determines whether the object's border or background is transparent or opaque")]
		[MDSerializable]
		[Category("Attributes")]
		[DefaultValue(typeof(BackStyle), "Transparent")]
		public unsafe BackStyle BackStyle
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (BackStyle)Module1.GetBackStyle((TMetaDraw*)pMDraw);
				}
				return BackStyle.Transparent;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetBackStyle((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[Description("Determines the background color of objects other than bitmaps")]
		[MDSerializable]
		[DefaultValue(typeof(Color), "Gray")]
		[Category("Attributes")]
		public override unsafe Color BackColor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.ToColor(Module1.GetBackColor((TMetaDraw*)pMDraw));
				}
				return Color.White;
			}
			set
			{
				if (m_pMDraw != null)
				{
					Module1.SetBackColor((TMetaDraw*)m_pMDraw, Module1.ToColorRef(value));
				}
			}
		}

		[MDSerializable]
		[Category("Attributes")]
		[Description("Determines the line or border styles")]
		[DefaultValue(typeof(LineStyle), "Solid")]
		public unsafe LineStyle LineStyle
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (LineStyle)Module1.GetLineStyle((TMetaDraw*)pMDraw);
				}
				return LineStyle.Solid;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetLineStyle((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[MDSerializable]
		[Description("Determines the width of the line or the object border width")]
		[DefaultValue(typeof(float), "1")]
		[Category("Attributes")]
		public unsafe float LineWidth
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetLineWidth((TMetaDraw*)pMDraw);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetLineWidth((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[DefaultValue(typeof(Color), "Black")]
		[Description("Determines the color of a line or of an object border")]
		[Category("Attributes")]
		[MDSerializable]
		public unsafe Color LineColor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.ToColor(Module1.GetLineColor((TMetaDraw*)pMDraw));
				}
				return Color.Black;
			}
			set
			{
				if (m_pMDraw != null)
				{
					Module1.SetLineColor((TMetaDraw*)m_pMDraw, Module1.ToColorRef(value));
				}
			}
		}
		
		[Category("Attributes")]
		[Description("Determines the method used to fill object")]
		[DefaultValue(typeof(FillStyle), "Solid")]
		[MDSerializable]
		public unsafe FillStyle FillStyle
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (FillStyle)Module1.GetFillStyle((TMetaDraw*)pMDraw);
				}
				return FillStyle.Solid;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFillStyle((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[Category("Attributes")]
		[Description("Determines the color used to fill in objects")]
		[DefaultValue(typeof(Color), "White")]
		[MDSerializable]
		public unsafe Color FillColor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.ToColor(Module1.GetFillColor((TMetaDraw*)pMDraw));
				}
				return Color.White;
			}
			set
			{
				if (m_pMDraw != null)
				{
					Module1.SetFillColor((TMetaDraw*)m_pMDraw, Module1.ToColorRef(value));
				}
			}
		}
		
		[MDSerializable]
		[DefaultValue(typeof(Color), "Black")]
		[Category("Text")]
		[Description("Specifies the color of the characters for the text object")]
		public unsafe Color TextColor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.ToColor(Module1.GetTextColor((TMetaDraw*)pMDraw));
				}
				return Color.Black;
			}
			set
			{
				if (m_pMDraw != null)
				{
					Module1.SetTextColor((TMetaDraw*)m_pMDraw, Module1.ToColorRef(value));
				}
			}
		}
		
		[MDSerializable]
		[Description("Determines how text will be aligned in horizontal direction")]
		[DefaultValue(typeof(TextHAlign), "Left")]
		[Category("Text")]
		public unsafe TextHAlign TextHAlign
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (TextHAlign)Module1.GetTextHAlign((TMetaDraw*)pMDraw);
				}
				return TextHAlign.Left;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetTextHAlign((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[Description("Determines how text will be aligned in vertical direction")]
		[DefaultValue(typeof(TextVAlign), "Top")]
		[MDSerializable]
		[Category("Text")]
		public unsafe TextVAlign TextVAlign
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (TextVAlign)Module1.GetTextVAlign((TMetaDraw*)pMDraw);
				}
				return TextVAlign.Top;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetTextVAlign((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}

		[Category("Text")]
		[Description("Sets/Returns the text string for the text objects")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override unsafe string Text
		{
			get
			{
				if (base.DesignMode) return null;
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.PtrToString(Module1.GetText((TMetaDraw*)pMDraw));
				}
				return null;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetText((TMetaDraw*)pMDraw, value);
				}
			}
		}

		[MDSerializable]
		[Description("Specifies the style of a text object")]
		[Category("Text")]
		[DefaultValue(typeof(TextStyle), "Standard")]
		public unsafe TextStyle TextStyle
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (TextStyle)Module1.GetTextStyle((TMetaDraw*)pMDraw);
				}
				return TextStyle.Standard;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetTextStyle((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[MDSerializable]
		[DefaultValue(typeof(float), "0")]
		[Category("Font")]
		[Description("Specifies the rotation angle, in degrees, of the text object")]
		public unsafe float FontOrient
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetFontOrient((TMetaDraw*)pMDraw);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontOrient((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[MDSerializable]
		[Description("Determines whether the font style for a text object is bold")]
		[DefaultValue(typeof(bool), "False")]
		[Category("Font")]
		public unsafe bool FontBold
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = Module1.GetFontBold((TMetaDraw*)pMDraw) != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontBold((TMetaDraw*)pMDraw, value ? 1 : 0);
				}
			}
		}

		[DefaultValue(typeof(bool), "False")]
		[Description("Determines whether the font style for a text object is italic")]
		[MDSerializable]
		[Category("Font")]
		public unsafe bool FontItalic
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = Module1.GetFontItalic((TMetaDraw*)pMDraw) != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontItalic((TMetaDraw*)pMDraw, value ? 1 : 0);
				}
			}
		}

		[MDSerializable]
		[DefaultValue(typeof(bool), "False")]
		[Description("Determines whether the font style for a text object is Striked")]
		[Category("Font")]
		public unsafe bool FontStrikethru
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = Module1.GetFontStrikethru((TMetaDraw*)pMDraw) != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontStrikethru((TMetaDraw*)pMDraw, value ? 1 : 0);
				}
			}
		}

		[MDSerializable]
		[DefaultValue(typeof(bool), "False")]
		[Category("Font")]
		[Description("Determines whether the font style for a text object is underlined")]
		public unsafe bool FontUnderline
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = Module1.GetFontUnderline((TMetaDraw*)pMDraw) != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontUnderline((TMetaDraw*)pMDraw, value ? 1 : 0);
				}
			}
		}

		[Category("Font")]
		[DefaultValue(typeof(float), "12")]
		[MDSerializable]
		[Description("Determines the font size for the text object characters")]
		public unsafe float FontSize
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetFontSize((TMetaDraw*)pMDraw);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontSize((TMetaDraw*)pMDraw, value);
				}
			}
		}

		[Description("Determines the average width of the text object characters")]
		[Category("Font")]
		[MDSerializable]
		[DefaultValue(typeof(float), "0")]
		public unsafe float FontWidth
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetFontWidth((TMetaDraw*)pMDraw);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontWidth((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[DefaultValue(typeof(string), "Arial")]
		[Category("Font")]
		[MDSerializable]
		[Description("Determines the font name for a text object")]
		public unsafe string FontName
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.PtrToString(Module1.GetFontName((TMetaDraw*)pMDraw));
				}
				return null;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontName((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[MDSerializable]
		[Description("Determines the character set used to display text")]
		[Category("Font")]
		[DefaultValue(0)]
		public unsafe int FontCharSet
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetFontCharSet((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetFontCharSet((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Determines the object(s) that are being affected by the specified action")]
		[Category("Object")]
		[Browsable(false)]
		public unsafe ObjHandle Current
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetCurrent((TMetaDraw*)pMDraw);
				}
				return ObjHandle.Null;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetCurrent((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		/// <summary>
		/// Counts objects under the given handle. It returns 0 when there is no engine.
		/// </summary>
		public unsafe int get_ObjCount(ObjHandle handle)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.GetObjCount((TMetaDraw*)pMDraw, handle);
			}
			return 0;
		}
		
		[Description("Returns the number of objects")]
		[Category("Object")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public unsafe int ObjNumber
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjNumber((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjNumber((TMetaDraw*)pMDraw, value);
				}
			}
		}

		[Category("Object")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Description("Specifies an associated internet URL for the object")]
		public unsafe string ObjURL
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.PtrToString(Module1.GetObjURL((TMetaDraw*)pMDraw));
				}
				return null;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjURL((TMetaDraw*)pMDraw, value);
				}
			}
		}

		[Category("Object")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Specifies an associated internet URL for the object")]
		[Browsable(false)]
		public unsafe string ObjTag
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.PtrToStringFree(Module1.GetObjTag((TMetaDraw*)pMDraw));
				}
				return null;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjTag((TMetaDraw*)pMDraw, value);
				}
			}
		}

		[Category("Object")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Description("Specifies the number of tags associated with the object")]
		public unsafe int ObjTagsCount
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjTagsCount((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjTagsCount((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		/// <summary>
		/// The tag index is narrowed to short before lookup, and the engine's string pointer is
		/// converted with PtrToString.
		/// </summary>
		public unsafe string get_ObjTagsName(int idx)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.PtrToString(Module1.GetObjTagsName((TMetaDraw*)pMDraw, (short)idx));
			}
			return null;
		}

		/// <summary>
		/// Paired setter for get_ObjTagsName, with the index narrowed to short in the same way.
		/// </summary>
		public unsafe void set_ObjTagsName(int idx, string name)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.SetObjTagsName((TMetaDraw*)pMDraw, (short)idx, name);
			}
		}
		
		[Description("Returns/Changes type of the object or group of the objects")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Category("Object")]
		public unsafe ObjectTypes ObjType
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (ObjectTypes)Module1.GetObjType((TMetaDraw*)pMDraw);
				}
				return ObjectTypes.Container;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjType((TMetaDraw*)pMDraw, (int)value);
				}
			}
		}

		[Category("Object")]
		[Description("Determines object's visible status")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public unsafe bool ObjVisible
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = Module1.GetObjState((TMetaDraw*)pMDraw, 0) != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjState((TMetaDraw*)pMDraw, 0, value ? 1 : 0);
				}
			}
		}
		
		[Category("Object")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Determines object's HotSpot flags")]
		[Browsable(false)]
		public unsafe ObjHotSpot ObjHotSpot
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (ObjHotSpot)Module1.GetObjHotSpot((TMetaDraw*)pMDraw);
				}
				return ObjHotSpot.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjHotSpot((TMetaDraw*)pMDraw, (int)value);
				}
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Object")]
		[Description("Returns/Changes the object selection status")]
		public unsafe bool ObjSelected
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = Module1.GetObjState((TMetaDraw*)pMDraw, 1) != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjState((TMetaDraw*)pMDraw, 1, value ? 1 : 0);
				}
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Object")]
		[Browsable(false)]
		[Description("Returns/Changes the object open status")]
		public unsafe bool ObjOpened
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = Module1.GetObjState((TMetaDraw*)pMDraw, 2) != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjState((TMetaDraw*)pMDraw, 2, value ? 1 : 0);
				}
			}
		}

		[Description("Determines the object rotation angle")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Category("Object")]
		public unsafe float ObjRotation
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjRotation((TMetaDraw*)pMDraw);
				}
				return 0.0f;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjRotation((TMetaDraw*)pMDraw, value);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Determines the object status flags")]
		[Category("Object")]
		[Browsable(false)]
		public unsafe ObjStatus ObjStatus
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (ObjStatus)Module1.GetObjStatus((TMetaDraw*)pMDraw);
				}
				return ObjStatus.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjStatus((TMetaDraw*)pMDraw, (int)value);
				}
			}
		}

		[Category("Object")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Determines the logical coordinate of the left object boundary")]
		public unsafe int ObjLeft
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjBound((TMetaDraw*)pMDraw, 0);
				}
				return 0;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Object")]
		[Browsable(false)]
		[Description("Determines the logical coordinate of the top object boundary")]
		public unsafe int ObjTop
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjBound((TMetaDraw*)pMDraw, 1);
				}
				return 0;
			}
		}
		
		[Description("Determines the logical coordinate of the right object boundary")]
		[Category("Object")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public unsafe int ObjRight
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjBound((TMetaDraw*)pMDraw, 2);
				}
				return 0;
			}
		}

		[Category("Object")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Determines the logical coordinate of the bootom object boundary")]
		public unsafe int ObjBottom
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjBound((TMetaDraw*)pMDraw, 3);
				}
				return 0;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Description("Determines the resolution for convertation to polylines")]
		[Category("Object")]
		public unsafe int ObjResolution
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjResolution((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjResolution((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[Category("Object")]
		[Description("Returns or replaces picture for the specified object(s)")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MDPicture ObjPicture
		{
			set
			{
				LoadPicture(value, PictureSource.CheckClbrFormats, PictureType.Default);
			}
		}

		[Description("Convert logical picture coordinates to the window client area coordinates")]
		[Category("Object")]
		public unsafe Point LogicToClient(Point crd)
		{
			if (m_pMDraw == null)
			{
				return new Point(0, 0);
			}
			int y = Module1.ConvertCoord((TMetaDraw*)m_pMDraw, 3, crd.Y);
			int x = Module1.ConvertCoord((TMetaDraw*)m_pMDraw, 2, crd.X);
			return new Point(x, y);
		}
				
		[Category("Object")]
		[Description("Convert a logical picture X-coordinate to the window client area coordinate")]
		public unsafe int LogicToClientX(int crd)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.ConvertCoord((TMetaDraw*)pMDraw, 2, crd);
			}
			return 0;
		}
		
		[Category("Object")]
		[Description("Convert a logical picture Y-coordinate to the window client area coordinate")]
		public unsafe int LogicToClientY(int crd)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.ConvertCoord((TMetaDraw*)pMDraw, 3, crd);
			}
			return 0;
		}
		
		[Category("Object")]
		[Description("Convert a window client area coordinates to logical picture coordinates")]
		public unsafe Point ClientToLogic(Point pt)
		{
			if (m_pMDraw == null)
			{
				return new Point(0, 0);
			}
			int y = Module1.ConvertCoord((TMetaDraw*)m_pMDraw, 1, pt.Y);
			int x = Module1.ConvertCoord((TMetaDraw*)m_pMDraw, 0, pt.X);
			return new Point(x, y);
		}
		
		[Category("Object")]
		[Description("Convert a window client area coordinate to logical picture X-coordinate")]
		public unsafe int ClientToLogicX(int pos)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.ConvertCoord((TMetaDraw*)pMDraw, 0, pos);
			}
			return 0;
		}
		
		[Description("Convert a window client area coordinate to logical picture Y-coordinate")]
		[Category("Object")]
		public unsafe int ClientToLogicY(int pos)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.ConvertCoord((TMetaDraw*)pMDraw, 1, pos);
			}
			return 0;
		}
		
		/// <summary>
		/// Passes the action's integer value to DoAction. It does nothing when there is no engine.
		/// </summary>
		public unsafe void Action(Actions act)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.DoAction((TMetaDraw*)pMDraw, (int)act);
			}
		}
		
		/// <summary>
		/// The link accessors come in get_ and set_ pairs keyed by LinkIndex, which is passed as an
		/// int. Style and flags are narrowed to short on the way in and cast back to their enums on
		/// the way out.
		/// </summary>
		public unsafe LinkStyle get_LinkStyle(LinkIndex idx)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return (LinkStyle)Module1.GetLinkStyle((TMetaDraw*)pMDraw, (int)idx);
			}
			return LinkStyle.None;
		}
		
		public unsafe void set_LinkStyle(LinkIndex idx, LinkStyle style)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.SetLinkStyle((TMetaDraw*)pMDraw, (int)idx, (short)style);
			}
		}
		
		/// <summary>
		/// Link width is a float passed through unchanged.
		/// </summary>
		public unsafe float get_LinkWidth(LinkIndex idx)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.GetLinkWidth((TMetaDraw*)pMDraw, (int)idx);
			}
			return 0.0f;
		}
		
		public unsafe void set_LinkWidth(LinkIndex idx, float width)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.SetLinkWidth((TMetaDraw*)pMDraw, (int)idx, width);
			}
		}
		
		/// <summary>
		/// Link length is a float passed through unchanged.
		/// </summary>
		public unsafe float get_LinkLength(LinkIndex idx)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.GetLinkLength((TMetaDraw*)pMDraw, (int)idx);
			}
			return 0.0f;
		}
		
		public unsafe void set_LinkLength(LinkIndex idx, float len)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.SetLinkLength((TMetaDraw*)pMDraw, (int)idx, len);
			}
		}
		
		/// <summary>
		/// Flags are cast from the engine's integer result. LinkFlags.None is returned when there
		/// is no engine.
		/// </summary>
		public unsafe LinkFlags get_LinkFlags(LinkIndex idx)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return (LinkFlags)Module1.GetLinkFlags((TMetaDraw*)pMDraw, (int)idx);
			}
			return LinkFlags.None;
		}
		
		public unsafe void set_LinkFlags(LinkIndex idx, LinkFlags flags)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.SetLinkFlags((TMetaDraw*)pMDraw, (int)idx, (short)flags);
			}
		}
		
		/// <summary>
		/// Returns the object attached at the given link end, or ObjHandle.Null when there is no
		/// engine.
		/// </summary>
		public unsafe ObjHandle get_LinkObject(LinkIndex idx)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.GetLinkObject((TMetaDraw*)pMDraw, (int)idx);
			}
			return ObjHandle.Null;
		}
		
		public unsafe void set_LinkObject(LinkIndex idx, ObjHandle @object)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.SetLinkObject((TMetaDraw*)pMDraw, (int)idx, @object);
			}
		}
		
		/// <summary>
		/// Converted with ToColor. The getter falls back to Black.
		/// </summary>
		public unsafe Color get_LinkColor(LinkIndex idx)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.ToColor(Module1.GetLinkColor((TMetaDraw*)pMDraw, (int)idx));
			}
			return Color.Black;
		}
		
		/// <summary>
		/// ToColorRef converts the color before SetLinkColor.
		/// </summary>
		public unsafe void set_LinkColor(LinkIndex idx, Color color)
		{
			if (m_pMDraw != null)
			{
				Module1.SetLinkColor((TMetaDraw*)m_pMDraw, (int)idx, Module1.ToColorRef(color));
			}
		}
		
		[Description("Determines a label object associated with the link")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Category("Links")]
		public unsafe ObjHandle LinkLabel
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetLinkLabel((TMetaDraw*)pMDraw);
				}
				return ObjHandle.Null;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetLinkLabel((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		/// <summary>
		/// IndexerName gives this indexer the name ObjLinks in compiled code, so other .NET
		/// languages see it as ObjLinks. The index is narrowed to short, and the result is cast to
		/// ObjHandle. It is read-only, and ObjLinkCount gives the number of entries.
		/// </summary>
		[Category("Links")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[IndexerName("ObjLinks")]
		[Description("Determines the list of links connected to the object")]
		public unsafe ObjHandle this[int idx]
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (ObjHandle)Module1.GetObjLink((TMetaDraw*)pMDraw, (short)idx);
				}
				return ObjHandle.Null;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Determines the number of links connected to the object")]
		[Browsable(false)]
		[Category("Links")]
		public unsafe int ObjLinkCount
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjLinkCount((TMetaDraw*)pMDraw);
				}
				return 0;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Shadow")]
		[Description("Determines object's shadow style")]
		[Browsable(false)]
		public unsafe ObjShadow ObjShadow
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return (ObjShadow)Module1.GetObjShadow((TMetaDraw*)pMDraw);
				}
				return ObjShadow.None;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjShadow((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Shadow")]
		[Description("Determines object's shadow color")]
		[Browsable(false)]
		public unsafe Color ObjShadowColor
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.ToColor(Module1.GetObjShadowColor((TMetaDraw*)pMDraw));
				}
				return Color.Black;
			}
			set
			{
				if (m_pMDraw != null)
				{
					Module1.SetObjShadowColor((TMetaDraw*)m_pMDraw, Module1.ToColorRef(value));
				}
			}
		}
		
		[Browsable(false)]
		[Description("Determines object's shadow X-offset")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Shadow")]
		public unsafe int ObjShadowOfsX
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjShadowOfsX((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjShadowOfsX((TMetaDraw*)pMDraw, value);
				}
			}
		}
		
		[Browsable(false)]
		[Description("Determines object's shadow Y-offset")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Shadow")]
		public unsafe int ObjShadowOfsY
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetObjShadowOfsY((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetObjShadowOfsY((TMetaDraw*)pMDraw, value);
				}
			}
		}
				
		[MDSerializable]
		[DefaultValue(0)]
		[Category("Undo")]
		[Description("Determines the number of stored Undo commands")]
		public unsafe int UndoLevels
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetUndoLevels((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetUndoLevels((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Starts/Ends grouping of Undo commands")]
		[Category("Undo")]
		[Browsable(false)]
		public unsafe bool UndoGrouping
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				bool result;
				if (pMDraw != null)
				{
					result = Module1.GetUndoGrouping((TMetaDraw*)pMDraw) != 0;
				}
				else
				{
					result = false;
				}
				return result;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetUndoGrouping((TMetaDraw*)pMDraw, value ? 1 : 0);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Returns/Sets the number of undo commands available in the UNDO buffer")]
		[Category("Undo")]
		public unsafe int UndoAvailable
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetUndoAvailable((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetUndoAvailable((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[Description("Returns/Sets the number of redo commands available in the REDO buffer")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Category("Undo")]
		public unsafe int RedoAvailable
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.GetRedoAvailable((TMetaDraw*)pMDraw);
				}
				return 0;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetRedoAvailable((TMetaDraw*)pMDraw, (short)value);
				}
			}
		}
		
		[DefaultValue(typeof(string), "")]
		[Category("Web")]
		[MDSerializable]
		[Description("Specifies the name of the frame in which to display the Web document")]
		public unsafe string WebTargetFrame
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.PtrToString(pMDraw->HSTargetFrame);
				}
				return null;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetString(ref pMDraw->HSTargetFrame, value);
				}
			}
		}
		
		[Category("Web")]
		[DefaultValue(typeof(string), "")]
		[Description("Determines URL base that will be added to ObjURL to construct a full URL")]
		[MDSerializable]
		public unsafe string WebURLBase
		{
			get
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					return Module1.PtrToString(pMDraw->HSHostName);
				}
				return null;
			}
			set
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					Module1.SetString(ref pMDraw->HSHostName, value);
				}
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// By WinForms designer convention, ResetPicture and ShouldSerializePicture are found by
		/// name for the Picture property. Reset in the property grid therefore assigns null through
		/// the Picture setter.
		/// </summary>
		public void ResetPicture()
		{
			this.Picture = null;
		}

		public unsafe bool ShouldSerializePicture()
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			// Serializes only when there is an engine, a main picture, and CountObjects reports
			// more than zero for that picture. An empty picture stays out of designer output.
			// GetPicture is called twice, once for the null test and once for counting.
			return pMDraw != null && Module1.GetPicture((TMetaDraw*)pMDraw) != null && Module1.CountObjects((TMContainer*)Module1.GetPicture((TMetaDraw*)m_pMDraw), 0, 1) > 0;
		}
		
		/// <summary>
		/// Designer reset for PictureImage, which assigns null through its setter.
		/// </summary>
		public void ResetPictureImage()
		{
			this.PictureImage = null;
		}

		/// <summary>
		/// A cached design-time picture whose type is not None decides alone. Otherwise the
		/// engine's PictImage must be nonzero and contain objects. For example, a cache with Type
		/// None and a PictImage of 0 gives false.
		/// </summary>
		public unsafe bool ShouldSerializePictureImage()
		{
			MDPicture pPicImage = m_pPicImage;
			if (pPicImage == null || pPicImage.Type == PictureType.None)
			{
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw == null || pMDraw->PictImage == 0U || Module1.CountObjects(pMDraw->PictImage, 0, 1) <= 0)
				{
					return false;
				}
			}
			return true;
		}

		[Category("Pictures")]
		[Description("Import/Export a picture to/from the MetaDraw control")]
		public unsafe MDPicture Picture
		{
			get
			{
				// The design-time cache takes precedence. Otherwise a new MDPicture wrapper is
				// built over the engine's main picture on each read, so two reads return different
				// wrapper objects.
				MDPicture pPicMain = m_pPicMain;
				if (pPicMain != null) return pPicMain;
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw == null || pMDraw->PictMain == null) return null;
				return new MDPicture((TMObject*)Module1.GetPicture((TMetaDraw*)pMDraw));
			}
			set
			{
				// Only in design mode, and only for a non-null picture that is not a metafile, is
				// the assigned object kept in m_pPicMain. Metafiles, null and every runtime
				// assignment clear the cache, so the getter reads the engine instead. The picture
				// is loaded into the engine in every case.
				if (base.DesignMode && value != null && value.Type != PictureType.EnhMetafile && value.Type != PictureType.Metafile)
				{
					m_pPicMain = value;
				}
				else
				{
					m_pPicMain = null;
				}
				LoadPicture(value, PictureSource.Picture, PictureType.Default);
			}
		}
		
		[Description("Specifies the temporary picture")]
		[MDSerializable]
		[Category("Pictures")]
		public unsafe MDPicture PictureImage
		{
			get
			{
				// The cache wins over the engine. A PictImage of 0 means there is no picture, and
				// the getter returns null.
				MDPicture pPicImage = m_pPicImage;
				if (pPicImage != null) return pPicImage;
				CMDrawWrapper* pMDraw = m_pMDraw;
				if (pMDraw != null)
				{
					uint pictImage = pMDraw->PictImage;
					if (pictImage != 0U)
					{
						return new MDPicture(pictImage);
					}
				}
				return null;
			}
			set
			{
				// In design mode the picture is only cached and is not loaded into the engine. At
				// run time it is loaded, and any cached value is left as it was.
				if (base.DesignMode)
				{
					m_pPicImage = value;
				}
				else
				{
					LoadPicture(value, PictureSource.PictureImage, PictureType.Default);
				}
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Pictures")]
		[Description("Determines the part of the main picture")]
		public MDPicture PictureClip
		{
			// Write-only. It loads into the PictureClip slot with the default picture type.
			set
			{
				LoadPicture(value, PictureSource.PictureClip, PictureType.Default);
			}
		}
		
		[DefaultValue(typeof(object), "(None)")]
		[MDSerializable]
		[Category("Pictures")]
		[Description("Specifies the background picture")]
		public MDPicture BackPicture
		{
			set
			{
				// Unlike PictureImage, FillPattern and MouseCursor, design mode both caches the
				// picture and loads it into the engine.
				if (base.DesignMode)
				{
					m_pPicBack = value;
				}
				LoadPicture(value, PictureSource.BackPicture, PictureType.Default);
			}
		}
		
		[DefaultValue(typeof(object), "(None)")]
		[Category("Pictures")]
		[MDSerializable]
		[Description("Specifies the object fill pattern")]
		public MDPicture FillPattern
		{
			set
			{
				// In design mode the pattern is only cached. At run time it is only loaded.
				if (base.DesignMode)
				{
					m_pPicPattern = value;
				}
				else
				{
					LoadPicture(value, PictureSource.FillPattern, PictureType.Default);
				}
			}
		}

		[Category("Pictures")]
		[DefaultValue(typeof(MDPicture), "(None)")]
		[MDSerializable]
		[Description("Specifies the user cursor shape")]
		public MDPicture MouseCursor
		{
			set
			{
				// Follows the same cache-or-load split as FillPattern.
				if (base.DesignMode)
				{
					m_pPicCursor = value;
				}
				else
				{
					LoadPicture(value, PictureSource.MouseCursor, PictureType.Default);
				}
			}
		}
		
		/// <summary>
		/// Has the same effect as assigning any value to About.
		/// </summary>
		public unsafe void ShowAboutBox()
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.ShowAboutBox(pMDraw);
			}
		}
		/// <summary>
		/// Overrides Control.Refresh without calling the base, so the WinForms
		/// invalidate-and-update of the control and its children does not run; only the engine's
		/// Refresh does.
		/// </summary>
		public override unsafe void Refresh()
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.Refresh((TMetaDraw*)pMDraw);
			}
		}
		/// <summary>
		/// Forwards to the engine's Clear. It does nothing when there is no engine.
		/// </summary>
		public unsafe void Clear()
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.Clear((TMetaDraw*)pMDraw);
			}
		}
		/// <summary>
		/// The object type crosses as an int, and the trailing argument is always 0 here.
		/// </summary>
		public unsafe void AddObject(ObjectTypes objType)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.AddObject((TMetaDraw*)pMDraw, (int)objType, 0);
			}
		}
		
		/// <summary>
		/// Passes the handle to RemoveObject unchanged.
		/// </summary>
		public unsafe void RemoveObject(ObjHandle obj)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.RemoveObject((TMetaDraw*)pMDraw, obj);
			}
		}
		
		/// <summary>
		/// The move kind crosses as an int.
		/// </summary>
		public unsafe void ObjMove(ObjMove move)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.ObjMove((TMetaDraw*)pMDraw, (int)move);
			}
		}
		
		/// <summary>
		/// Both handles pass unchanged, and the link type crosses as an int.
		/// </summary>
		public unsafe void CreateLink(ObjHandle objSrc, ObjHandle objDst, LinkType linkType)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.CreateLink((TMetaDraw*)pMDraw, objSrc, objDst, (int)linkType);
			}
		}
		
		/// <summary>
		/// The rotation type is narrowed to short.
		/// </summary>
		public unsafe void RotatePicture(RotateType type)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.RotatePicture((TMetaDraw*)pMDraw, (short)type);
			}
		}
		
		/// <summary>
		/// The level count is narrowed to short, and the engine's result is returned, or 0 when
		/// there is no engine. The parameterless overload below always passes 1.
		/// </summary>
		public unsafe int Undo(int levels)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.Undo((TMetaDraw*)pMDraw, (short)levels);
			}
			return 0;
		}
		
		public unsafe int Undo()
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.Undo((TMetaDraw*)pMDraw, 1);
			}
			return 0;
		}
		
		/// <summary>
		/// Mirrors Undo(int): levels are narrowed to short, and 0 is returned when there is no
		/// engine. The parameterless form passes 1.
		/// </summary>
		public unsafe int Redo(int levels)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.Redo((TMetaDraw*)pMDraw, (short)levels);
			}
			return 0;
		}
		
		public unsafe int Redo()
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.Redo((TMetaDraw*)pMDraw, 1);
			}
			return 0;
		}
		
		/// <summary>
		/// Options are narrowed to short, and the engine's integer result is returned unchanged.
		/// </summary>
		public unsafe int ObjectsOverlappedBy(ObjHandle obj, OverlappedFlags options)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.ObjectsOverlappedBy((TMetaDraw*)pMDraw, obj, (short)options);
			}
			return 0;
		}
		
		/// <summary>
		/// Passes delta through and returns the engine's result, or 0 when there is no engine.
		/// </summary>
		public unsafe int ArrangeObjects(int delta)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return Module1.ArrangeObjects((TMetaDraw*)pMDraw, delta);
			}
			return 0;
		}
		
		/// <summary>
		/// Convenience overload that always uses the main picture as the source.
		/// </summary>
		public string CreateImageMap(string MapName)
		{
			return this.CreateImageMap(MapName, PictureSource.Picture);
		}
		/// <summary>
		/// Convenience overload that reads into the main picture.
		/// </summary>
		public int ReadImageMap(object source, string mapName)
		{
			return this.ReadImageMap(source, mapName, PictureSource.Picture);
		}
		/// <summary>
		/// Returns the formats reported by the engine, cast to ClipboardFormat, or None when there
		/// is no engine.
		/// </summary>
		public unsafe ClipboardFormat CopyToClipboard(ClipboardFormat clbrdMask, PictureSource src)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return (ClipboardFormat)Module1.CopyToClipboard((TMetaDraw*)pMDraw, (int)clbrdMask, (int)src);
			}
			return ClipboardFormat.None;
		}
		
		/// <summary>
		/// Copies from PictureSource.Picture.
		/// </summary>
		public unsafe ClipboardFormat CopyToClipboard(ClipboardFormat clbrdMask)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return (ClipboardFormat)Module1.CopyToClipboard((TMetaDraw*)pMDraw, (int)clbrdMask, (int)PictureSource.Picture);
			}
			return ClipboardFormat.None;
		}
		
		public unsafe ClipboardFormat PasteFromClipboard(ClipboardFormat clbrdMask, PictureSource dst)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return (ClipboardFormat)Module1.PasteFromClipboard((TMetaDraw*)pMDraw, (int)clbrdMask, (int)dst);
			}
			return ClipboardFormat.None;
		}
		
		/// <summary>
		/// This overload pastes into PictureSource.PictureClip, while the one-argument
		/// CopyToClipboard copies from Picture.
		/// </summary>
		public unsafe ClipboardFormat PasteFromClipboard(ClipboardFormat clbrdMask)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				return (ClipboardFormat)Module1.PasteFromClipboard((TMetaDraw*)pMDraw, (int)clbrdMask, (int)PictureSource.PictureClip);
			}
			return ClipboardFormat.None;
		}

		/// <summary>
		/// Fills in PictureType.Default for the three-argument LoadPicture.
		/// </summary>
		public int LoadPicture(object objData, PictureSource picDst)
		{
			return this.LoadPicture(objData, picDst, PictureType.Default);
		}
		/// <summary>
		/// Fills in PictureType.Default for the three-argument SavePicture.
		/// </summary>
		public void SavePicture(object objData, PictureSource picSrc)
		{
			this.SavePicture(objData, picSrc, PictureType.Default);
		}
		/// <summary>
		/// Accepts a file path or a Stream. The type test is an exact match, so only a string
		/// counts as a path. Any other type, or null, does nothing without an error.
		/// </summary>
		public void LoadData(object objSource)
		{
			if (objSource != null)
			{
				bool bOwned = false;
				Stream stream;
				if (objSource.GetType() == typeof(string))
				{
					// Opened read-only with FileShare.Read, so other readers may keep the file
					// open while it loads.
					stream = new FileStream((string)objSource, FileMode.Open, FileAccess.Read, FileShare.Read);
					// A constructor never yields null, so bOwned is true for every file opened
					// here. A caller's Stream is never marked owned and stays open.
					bOwned = stream != null;
				}
				else
				{
					stream = objSource as Stream;
				}
				if (stream != null)
				{
					try
					{
						LoadProperties(stream);
					}
					finally
					{
						// Only streams opened here are closed, and the finally block closes them
						// even if LoadProperties throws.
						if (bOwned)
						{
							stream.Close();
						}
					}
				}
			}
		}
		/// <summary>
		/// Mirrors LoadData for output. A path is opened with FileMode.Create, which truncates an
		/// existing file, and FileShare.None, which keeps others out until it is closed. A caller's
		/// Stream is written and left open.
		/// </summary>
		public void SaveData(object objDest)
		{
			if (objDest != null)
			{
				bool bOwned = false;
				Stream stream;
				if (objDest.GetType() == typeof(string))
				{
					stream = new FileStream((string)objDest, FileMode.Create, FileAccess.Write, FileShare.None);
					bOwned = stream != null;
				}
				else
				{
					stream = objDest as Stream;
				}
				if (stream != null)
				{
					try
					{
						SaveProperties(stream);
					}
					finally
					{
						if (bOwned)
						{
							stream.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// GetHdc puts the Graphics into native-handle use, and it cannot be drawn on until
		/// ReleaseHdc. The finally block releases the handle even if the export throws.
		/// </summary>
		public unsafe void ExportDC(Graphics dc)
		{
			if (m_pMDraw != null)
			{
				IntPtr hdc = dc.GetHdc();
				try
				{
					Module1.ExportDC((TMetaDraw*)m_pMDraw, hdc);
				}
				finally
				{
					dc.ReleaseHdc(hdc);
				}
			}
		}
		
		/// <summary>
		/// Takes a raw device-context handle, and the caller manages its lifetime.
		/// </summary>
		public unsafe void ExportDC(int dc)
		{
			CMDrawWrapper* pMDraw = m_pMDraw;
			if (pMDraw != null)
			{
				Module1.ExportDC((TMetaDraw*)pMDraw, dc);
			}
		}
		/// <summary>
		/// Sink entry points that wrap engine notifications in event arguments and raise the
		/// matching .NET event synchronously on the calling thread.
		/// </summary>
		public virtual void _Scroll()
		{
			raise_Scroll(this, new EventArgs());
		}
		
		/// <summary>
		/// Wraps the change type in ChangeEventArgs before raising Change.
		/// </summary>
		public virtual void _Change(ChangeType ChangeType)
		{
			raise_Change(this, new ChangeEventArgs(ChangeType));
		}
		
		/// <summary>
		/// The X and Y values are passed into HitObjectEventArgs as received.
		/// </summary>
		public virtual void _HitObject(int X, int Y)
		{
			raise_HitObject(this, new HitObjectEventArgs(X, Y));
		}
		
		/// <summary>
		/// Same as _HitObject, but raises HitObjectDouble.
		/// </summary>
		public virtual void _HitObjectDouble(int X, int Y)
		{
			raise_HitObjectDouble(this, new HitObjectEventArgs(X, Y));
		}

		/// <summary>
		/// State makes a round trip by reference: the arguments start with the caller's value,
		/// handlers may change it, and the final value is written back. With no subscriber, State
		/// comes back unchanged.
		/// </summary>
		public virtual void _OnHotSpot(int X, int Y, ref HotSpot State)
		{
			HotSpotEventArgs hotSpotEventArgs = new HotSpotEventArgs(X, Y, State);
			raise_OnHotSpot(this, hotSpotEventArgs);
			State = hotSpotEventArgs.State;
		}

		/// <summary>
		/// Same ref round trip as _OnHotSpot, with Number passed through for handlers.
		/// </summary>
		public virtual void _Export(int Number, ref ExportState State)
		{
			ExportEventArgs exportEventArgs = new ExportEventArgs(Number, State);
			raise_Export(this, exportEventArgs);
			State = exportEventArgs.State;
		}
		
		/// <summary>
		/// Explicit accessors marked Synchronized lock on this instance, so concurrent add and
		/// remove calls cannot lose a delegate during the read-combine-write of m_Scroll. The
		/// events below use the same pattern.
		/// </summary>
		public event EventHandler Scroll
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_Scroll = (EventHandler)Delegate.Combine(m_Scroll, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_Scroll = (EventHandler)Delegate.Remove(m_Scroll, value);
			}
		}
		/// <summary>
		/// The delegate is copied to a local first, so a removal on another thread between the null
		/// test and the call cannot leave the call on null.
		/// </summary>
		protected void raise_Scroll(object sender, EventArgs e)
		{
			EventHandler handler = m_Scroll;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		
		public event ChangeEventHandler Change
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_Change = (ChangeEventHandler)Delegate.Combine(m_Change, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_Change = (ChangeEventHandler)Delegate.Remove(m_Change, value);
			}
		}
		/// <summary>
		/// Uses the same local-copy guard as raise_Scroll.
		/// </summary>
		protected void raise_Change(object sender, ChangeEventArgs e)
		{
			ChangeEventHandler handler = m_Change;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		
		public event HitObjectEventHandler HitObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_HitObject = (HitObjectEventHandler)Delegate.Combine(m_HitObject, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_HitObject = (HitObjectEventHandler)Delegate.Remove(m_HitObject, value);
			}
		}
		/// <summary>
		/// Uses the same local-copy guard as raise_Scroll.
		/// </summary>
		protected void raise_HitObject(object sender, HitObjectEventArgs e)
		{
			HitObjectEventHandler handler = m_HitObject;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		
		public event HitObjectEventHandler HitObjectDouble
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_HitObjectDouble = (HitObjectEventHandler)Delegate.Combine(m_HitObjectDouble, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_HitObjectDouble = (HitObjectEventHandler)Delegate.Remove(m_HitObjectDouble, value);
			}
		}
		/// <summary>
		/// Uses the same local-copy guard as raise_Scroll.
		/// </summary>
		protected void raise_HitObjectDouble(object sender, HitObjectEventArgs e)
		{
			HitObjectEventHandler handler = m_HitObjectDouble;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		
		public event HotSpotEventHandler OnHotSpot
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_OnHotSpot = (HotSpotEventHandler)Delegate.Combine(m_OnHotSpot, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_OnHotSpot = (HotSpotEventHandler)Delegate.Remove(m_OnHotSpot, value);
			}
		}
		/// <summary>
		/// Handlers receive the same HotSpotEventArgs instance that _OnHotSpot reads State from
		/// afterwards.
		/// </summary>
		protected void raise_OnHotSpot(object sender, HotSpotEventArgs e)
		{
			HotSpotEventHandler handler = m_OnHotSpot;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		
		public event ExportEventHandler Export
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_Export = (ExportEventHandler)Delegate.Combine(m_Export, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_Export = (ExportEventHandler)Delegate.Remove(m_Export, value);
			}
		}
		/// <summary>
		/// Handlers share one ExportEventArgs instance, so a State change made by an earlier
		/// handler is visible to later ones.
		/// </summary>
		protected void raise_Export(object sender, ExportEventArgs e)
		{
			ExportEventHandler handler = m_Export;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		
		/// <summary>
		/// Declared with new, so it hides Control.MouseWheel. Subscribers added through a MetaDraw
		/// reference go into m_MouseWheel and fire only when raise_MouseWheel is called;
		/// subscribers added through a Control reference use the base event.
		/// </summary>
		public new event MouseEventHandler MouseWheel
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_MouseWheel = (MouseEventHandler)Delegate.Combine(m_MouseWheel, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_MouseWheel = (MouseEventHandler)Delegate.Remove(m_MouseWheel, value);
			}
		}
		protected void raise_MouseWheel(object sender, MouseEventArgs e)
		{
			MouseEventHandler handler = m_MouseWheel;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		
		/// <summary>
		/// Suppresses finalization first, then calls Dispose with disposing set to false, the flag
		/// the dispose pattern uses for the finalizer path. Because finalization is suppressed, the
		/// finalizer will not run that path again.
		/// </summary>
		protected void Cleanup()
		{
			GC.SuppressFinalize(this);
			Dispose(false);
		}

		/// <summary>
		/// Design-time picture caches, set in design mode by the matching picture setters. The
		/// Picture setter also clears m_pPicMain outside design mode. m_pPicMain and m_pPicImage
		/// are read back by their getters, and m_pPicImage also by ShouldSerializePictureImage.
		/// </summary>
		private MDPicture m_pPicMain;
		private MDPicture m_pPicImage;
		private MDPicture m_pPicBack;
		private MDPicture m_pPicPattern;
		private MDPicture m_pPicCursor;

		/// <summary>
		/// Pointer to the engine's native state. Members that reach the engine test it for null
		/// first; while it is null, getters return fixed fallbacks and setters and actions do
		/// nothing. Its fields are read and written in place through the pointer.
		/// </summary>
		private unsafe CMDrawWrapper* m_pMDraw;
		/// <summary>
		/// Kept on the managed side so the border choice survives handle recreation and
		/// OnHandleCreated can reapply it.
		/// </summary>
		private BorderStyle m_mBorderStyle;
		/// <summary>
		/// Backing delegates for the custom events. Each is null until the first handler is added,
		/// and null again after the last one is removed.
		/// </summary>
		private EventHandler m_Scroll;
		private ChangeEventHandler m_Change;
		private HitObjectEventHandler m_HitObject;
		private HitObjectEventHandler m_HitObjectDouble;
		private HotSpotEventHandler m_OnHotSpot;
		private ExportEventHandler m_Export;
		private MouseEventHandler m_MouseWheel;
	}
}
