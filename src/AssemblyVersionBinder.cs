/*
 * Restricts deserialization of a MetaDraw stream to a fixed list of types, and defines the
 * stream's two record types: a header with a version stamp, a property count and a serial-number
 * string, and a name/value pair. Both records implement ISerializable. GetObjectData writes each
 * field under a short key, and a private constructor reads the fields back by the same keys, so
 * the key strings must stay identical. The binder ignores the assembly name and matches only the
 * full type name.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace WELRONEX.MetaDraw
{
	/// <summary>
	/// Serialization binder that resolves types by their name only, 
	/// and among the types it is given alone. 
	/// </summary>
	internal class AssemblyVersionBinder : SerializationBinder
	{
		private System.Type[]	m_types;

		public AssemblyVersionBinder(
			System.Type[]	types
			)
		{
			m_types = types;
		}
		public override System.Type BindToType(
			string assemblyName, 
			string typeName)
		{
			// Array.Find returns null when nothing matches, including for an empty array, so any
			// type outside m_types stops deserialization with an exception.
			System.Type	t = Array.Find(m_types, known => known.FullName == typeName);
			if (t == null) throw new SerializationException("Unexpected type in a MetaDraw stream: " + typeName);
			return t;
		}
	}

	/// <summary>
	/// MetaDraw Stream Header class. 
	/// </summary>
	[Serializable]
	internal class MDStreamHeader : ISerializable
	{
		private Byte	m_ubVerMajor;
		private Byte	m_ubVerMinor;
		private Byte	m_ubVerBuild;
		private Byte	m_ubRevision;

		private UInt32	m_ulCount;
		private UInt32	m_ulReserved;

		private String	m_strSerNum;

		private MDStreamHeader(
			SerializationInfo	pInfo,
			StreamingContext	Context
			)
		{
			m_ubVerMajor = pInfo.GetByte("VerMajor");
			m_ubVerMinor = pInfo.GetByte("VerMinor");
			m_ubVerBuild = pInfo.GetByte("VerBuild");
			m_ubRevision = pInfo.GetByte("Revision");
			m_ulCount = pInfo.GetUInt32("PropCount");
			m_ulReserved = pInfo.GetUInt32("Reserved");
			m_strSerNum = pInfo.GetString("SerNumber");
		}
		public MDStreamHeader(
			int		lPropCount,
			String	strSerNum
			)
		{
			// Every header built here is stamped 2.0.4.1. A deserialized header keeps whatever
			// stamp the stream held.
			m_ubVerMajor = 2;
			m_ubVerMinor = 0;
			m_ubVerBuild = 4;
			m_ubRevision = 1;
			// In an unchecked context a negative count wraps, so -1 is stored as 4294967295.
			m_ulCount = (uint)lPropCount;
			m_ulReserved = 0;
			m_strSerNum = strSerNum;
		}
		public UInt32 GetCount()
		{
			return m_ulCount;
		}

		public virtual
			void GetObjectData(
			SerializationInfo	pInfo,
			StreamingContext	Context
			)
		{
			pInfo.AddValue("VerMajor", m_ubVerMajor);
			pInfo.AddValue("VerMinor", m_ubVerMinor);
			pInfo.AddValue("VerBuild", m_ubVerBuild);
			pInfo.AddValue("Revision", m_ubRevision);
			pInfo.AddValue("PropCount", m_ulCount);
			pInfo.AddValue("Reserved", m_ulReserved);
			pInfo.AddValue("SerNumber", m_strSerNum);
		}
	}

	/// <summary>
	/// MetaDraw Stream Data class. 
	/// </summary>
	[Serializable]
	internal class MDStreamData : ISerializable
	{
		private String		m_strName;
		private Object		m_objValue;

		private MDStreamData(
			SerializationInfo	pInfo,
			StreamingContext	Context
			)
		{
			m_strName = pInfo.GetString("N");
			// The value's runtime type comes from the stream, so it too must pass the binder.
			m_objValue = pInfo.GetValue("V", typeof(Object));
		}
		public MDStreamData(
			String	strName,
			Object	objValue
			)
		{
			m_strName = strName;
			m_objValue = objValue;
		}
		public String	Name()
		{
			return m_strName;
		}
		public Object	Value()
		{
			return m_objValue;
		}
		
		public virtual
			void GetObjectData(
			SerializationInfo	pInfo,
			StreamingContext	Context
			)
		{
			pInfo.AddValue("N", m_strName);
			pInfo.AddValue("V", m_objValue);
		}
	}
}
