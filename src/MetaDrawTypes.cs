/*
 * Defines the event-argument classes MetaDraw raises and the design-time support for its MDPicture
 * property type. MDPicture holds one picture object plus a PictureType tag; the Image and Icon
 * setters release the current content and re-tag it. MDPictureEditor lets a property grid replace
 * the picture by loading a file and draws a thumbnail of it, while MDPictureConverter shows it as
 * text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms.Design;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace WELRONEX.MetaDraw
{
public class ChangeEventArgs : EventArgs
{
internal ChangeEventArgs(ChangeType type)
{
m_eChange = type;
}

public ChangeType Type
{
get 
{
return m_eChange;
}
}

private ChangeType m_eChange;
}

public class HitObjectEventArgs : EventArgs
{
internal HitObjectEventArgs(int x, int y)
{
m_iX = x;
m_iY = y;
}

public int X
{
get 
{
return m_iX;
}
}

public int Y
{
get 
{
return m_iY;
}
}

private int m_iX;
private int m_iY;
}

public class HotSpotEventArgs : EventArgs
{
internal HotSpotEventArgs(int x, int y, HotSpot state)
{
m_iX = x;
m_iY = y;
m_eState = state;
}

public int X
{
get 
{
return m_iX;
}
}

public int Y
{
get 
{
return m_iY;
}
}

/// <summary>
/// Unlike the coordinates, the state can be changed by a handler.
/// </summary>
public HotSpot State
{
get 
{
return m_eState;
}
set 
{
m_eState = value;
}
}

private int m_iX;
private int m_iY;
private HotSpot m_eState;
}

public class ExportEventArgs : EventArgs
{
internal ExportEventArgs(int number, ExportState state)
{
m_iNum = number;
m_eState = state;
}

public int Number
{
get 
{
return m_iNum;
}
}

/// <summary>
/// The export state can be changed by a handler; the number cannot.
/// </summary>
public ExportState State
{
get 
{
return m_eState;
}
set 
{
m_eState = value;
}
}

private int m_iNum;
private ExportState m_eState;
}

public class MDPictureEditor : UITypeEditor
{
public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
{
object oResult;

oResult = value;

// The file dialog opens only when both context and provider exist and the provider offers the
// Windows Forms editor service; otherwise the value comes back unchanged.
if ((provider != null) && (context != null) && 
(provider.GetService(typeof(IWindowsFormsEditorService)) is IWindowsFormsEditorService))
{
MDPicture pPicture;

pPicture = SelectFromFile();
// A cancelled dialog yields null, which leaves the original value in place.
if (pPicture != null) oResult = pPicture;
}

return oResult;
}

public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
{
return UITypeEditorEditStyle.Modal;
}

public override bool GetPaintValueSupported(ITypeDescriptorContext context)
{
return true;
}

public override void PaintValue(PaintValueEventArgs args)
{
MDPicture pPicture;

pPicture = args.Value as MDPicture;
if (pPicture != null)
{
Graphics gfx;
Rectangle bounds;

bounds = args.Bounds;
gfx = args.Graphics;

// Bitmaps and both metafile kinds draw through Image, icons through Icon; any other type draws
// nothing.
switch (pPicture.Type)
{
case PictureType.Bitmap:
gfx.DrawImage(pPicture.Image, bounds);
break;

case PictureType.Icon:
gfx.DrawIcon(pPicture.Icon, bounds);
break;

case PictureType.Metafile:
case PictureType.EnhMetafile:
gfx.DrawImage(pPicture.Image, bounds);
break;
}
}
}

private MDPicture SelectFromFile()
{
System.Windows.Forms.OpenFileDialog dialog;
MDPicture pPicture;

pPicture = null;
dialog = new System.Windows.Forms.OpenFileDialog();

if (dialog != null)
{
try
{
dialog.Filter = "All Pictures|*.bmp;*.dib;*.ico;*gif;*.jpeg;*.jpg;*.jfif;*.png;*.tif;*.wmf;*.emf;*.mdp;*.dxf" + "|MetaDraw Picture (*.mdp)|*.mdp" + "|Windows Bitmap (*.bmp)|*.bmp;*.dib" + "|Windows Icon (*.ico)|*.ico" + "|GIF (*.gif)|*.gif" + "|JPEG//JFIF (*.jpeg;*.jpg;*.jfif)|*.jpeg;*.jpg;*.jfif" + "|PNG (*.png)|*.png" + "|TIFF (*.tif)|*.tif;*.tiff" + "|Windows Metafiles (*.wmf,*.emf)|*.wmf;*.emf" + "|AutoCAD DXF (*.dxf)|*.dxf" + "|All Files (*.*)|*.*";
if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
pPicture = new MDPicture(dialog.FileName);
}
finally
{
dialog.Dispose();
}
}

return pPicture;
}
}

public unsafe class MDPictureConverter : TypeConverter
{
public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
{
if (destinationType == typeof(String))
{
MDPicture pPicture;
String sResult;

pPicture = value as MDPicture;
if (pPicture == null) sResult = "(None)";
else sResult = pPicture.GetTypeAsString();

return sResult;
}

// Conversions to types other than String fall to the base converter.
return base.ConvertTo(context, culture, value, destinationType);
}
}

[Serializable]
[Editor(typeof(MDPictureEditor), typeof(UITypeEditor))]
[TypeConverter(typeof(MDPictureConverter))]
public unsafe partial class MDPicture : ISerializable
{
public MDPicture(String fileName)
{
Init();
FromFile(fileName);
}

public MDPicture(object image)
{
PictureType eType;

Init();

eType = QueryType(image);
m_eType = eType;
// An object that QueryType cannot classify leaves the picture empty, with no image kept.
if (eType != PictureType.None) m_pImage = image;
}

public MDPicture()
{
Init();
}

protected void Init()
{
m_eType = PictureType.None;
m_pImage = null;
m_pData = null;
}

[Description("Determines the type of the embedded picture")]
[DefaultValue(PictureType.None)]
[Category("Picture")]
public PictureType Type
{
get
{
return m_eType;
}
private set
{
SetType(value);
}
}

public Image Image
{
get
{
// Bitmaps and metafiles return unchanged; any other tag first goes through the Type setter with
// Bitmap. The result is null when the stored object is not an Image.
switch (m_eType)
{
case PictureType.Bitmap:
case PictureType.Metafile:
case PictureType.EnhMetafile:
break;

default:
Type = PictureType.Bitmap;
break;
}

return m_pImage as Image;
}
set 
{
Dispose();
// Assigning null resets the tag to None; otherwise the tag comes from QueryType.
if ((m_pImage = value) == null) m_eType = PictureType.None;
else m_eType = QueryType(value);
}
}

public Icon Icon
{
get
{
// Unlike Image, this getter never changes the tag and returns null for every other type.
if (m_eType == PictureType.Icon)
return (m_pImage as Icon);

return null;
}

set 
{
Dispose();
if ((m_pImage = value) == null) m_eType = PictureType.None;
else m_eType = PictureType.Icon;
}
}

private void Dispose()
{
// Called before each new image is stored; it also stops finalization of this object before calling
// Release.
GC.SuppressFinalize(this);
Release();
}

private PictureType m_eType;
private Object m_pImage;
/// <summary>
/// Pointer to unmanaged data; Init sets it to null.
/// </summary>
private TMObject *m_pData;
}

public class AboutPropConverter : TypeConverter
{
}

/// <summary>
/// Marker attribute with no members.
/// </summary>
internal sealed class MDSerializable : Attribute
{
}
}
