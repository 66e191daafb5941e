/*
 * Supplies component licenses: at design time a new license's key is saved in the license context,
 * and at run time a license is rebuilt from the saved key. When the context holds no key,
 * MetaDrawLicenseContext reads a binary-serialized ".licenses" resource from the host assembly,
 * checks it was made for that assembly's file name, and looks the key up by the type's
 * assembly-qualified name. MetaDrawLicense holds a native CLicenseChecker pointer, calling Up on
 * it when created and Down when disposed.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Globalization;
using System.ComponentModel;
using System.Net;

namespace WELRONEX.MetaDraw
{
public class MetaDrawLicenseProvider : LicenseProvider
{
public MetaDrawLicenseProvider()
{
}

public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool excp)
{
MetaDrawLicense license = null;

// With a null context no license is built and null is returned.
if (context != null)
{
if (context.UsageMode == LicenseUsageMode.Designtime)
{
license = new MetaDrawLicense();
context.SetSavedLicenseKey(type, license.LicenseKey);
}
else license = new MetaDrawLicense((String)context.GetSavedLicenseKey(type, null) ?? new MetaDrawLicenseContext().GetSavedLicenseKey(type, null));
}

return license;
}
}

public unsafe partial class MetaDrawLicense : System.ComponentModel.License
{
public MetaDrawLicense()
{
CLicenseChecker *lic;

lic = CLicenseChecker.New(1);
m_pLic = (lic != null) ? lic : null;
if (m_pLic != null) m_pLic->Up();  
}

public override void Dispose()
{
CLicenseChecker *lic;

lic = m_pLic;
// Clearing m_pLic after Down makes a second Dispose do nothing.
if (lic != null)
{
lic->Down();
m_pLic = null;
}
}

internal CLicenseChecker* GetLicenseObject()
{
return m_pLic;
}

private CLicenseChecker* m_pLic;
}

class MetaDrawLicenseContext : System.ComponentModel.LicenseContext
{
public override String GetSavedLicenseKey(Type type, Assembly resourceAssembly)
{
// The table is kept once found; if the resource is missing or rejected it stays null and loading
// is tried again on the next call.
if (m_savedLicenseKeys == null)
{
Assembly host = resourceAssembly ?? Assembly.GetEntryAssembly();
String fileName = (host != null) ? Path.GetFileName(host.Location) : null;
Stream stream = (fileName != null) ? CaseInsensitiveManifestResourceStreamLookup(host, fileName + ".licenses") : null;
// Example: host "App.exe" looks for resource "App.exe.licenses" in any letter case and expects
// "APP.EXE" as the stored key.
if (stream != null) Deserialize(stream, fileName.ToUpperInvariant());
}
return (m_savedLicenseKeys != null) ? m_savedLicenseKeys[type.AssemblyQualifiedName] as String : null;
}

protected Stream CaseInsensitiveManifestResourceStreamLookup(Assembly satellite, String name)
{
CompareInfo comparer;

comparer = CultureInfo.InvariantCulture.CompareInfo;
if (comparer != null) 
{
String[] names;
int i;

names = satellite.GetManifestResourceNames();

i = 0;
if (0 < names.Length) do
{
String resourceName;

resourceName = names[i];

// The first name equal under the invariant culture ignoring case wins; with no match the requested
// name is used as given.
if (comparer.Compare(resourceName, name, CompareOptions.IgnoreCase) == 0) 
{
name = resourceName;
break;
}
  
i++;
}
while (i < names.Length);
}
else return null;

return satellite.GetManifestResourceStream(name);
}

protected void Deserialize(Stream stream, String cryptoKey)
{
IFormatter formatter;
object pObject;

formatter = new BinaryFormatter();
// The binder admits only object arrays, strings and hashtables; any other type in the stream
// throws SerializationException.
formatter.Binder = new LicenseDataBinder();
pObject = null;

(new SecurityPermission(SecurityPermissionFlag.SerializationFormatter)).PermitOnly();
(new SecurityPermission(SecurityPermissionFlag.SerializationFormatter)).Assert();

try
{
pObject = formatter.Deserialize(stream);
}
finally
{
System.Security.CodeAccessPermission.RevertAssert();
System.Security.CodeAccessPermission.RevertPermitOnly();
}

if (pObject is Object[])
{
Object[] data;
string key;

data = pObject as Object[];
key = data[0] as string;

// The payload is read as a file-name key followed by the key table; when the key differs the table
// is not kept.
if ((key != null) && (key.CompareTo(cryptoKey) == 0))
m_savedLicenseKeys = data[1] as Hashtable;
}
}

protected static Stream OpenRead(Uri resourceUri)
{
Stream stream = null;

(new PermissionSet(PermissionState.Unrestricted)).Assert();
try
{
// Failures are reported through Debug.Fail and yield a null stream instead of an exception.
stream = (new WebClient()).OpenRead(resourceUri.ToString());
}
catch (Exception e)
{
Debug.Fail(e.ToString());
}
finally 
{
CodeAccessPermission.RevertAssert();
}

return stream;
}

private sealed class LicenseDataBinder : SerializationBinder
{
public override Type BindToType(String assemblyName, String typeName)
{
if (typeName == "System.Object[]") return typeof(Object[]);
if (typeName == "System.String") return typeof(String);
if (typeName == "System.Collections.Hashtable") return typeof(Hashtable);

throw new SerializationException("Unexpected type in license data: " + typeName);
}
}

private Hashtable m_savedLicenseKeys;
}
}
