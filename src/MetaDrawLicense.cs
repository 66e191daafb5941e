/*
 * Holds a license key with the checker object built from it; LicenseKey reports the key only while
 * that checker exists.
 */
using System;

namespace WELRONEX.MetaDraw
{
	public unsafe partial class MetaDrawLicense
	{
		public MetaDrawLicense(String key)
		{
			CLicenseChecker *lic;

			m_sKey = key;
			lic = (key != null) ? CLicenseChecker.New(key) : null;
			m_pLic = (lic != null) ? lic : null;
			if (m_pLic != null) m_pLic->Up();
		}

		public override String LicenseKey
		{
			get
			{
				return (m_pLic != null) ? m_sKey : null;
			}
		}

		private String m_sKey;
	}
}
