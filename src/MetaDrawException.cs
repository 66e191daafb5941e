/*
 * Builds an exception whose HResult carries a numeric error code.
 */
using System;

namespace WELRONEX.MetaDraw
{
	public class CMetaDrawException : Exception
	{
		public CMetaDrawException(int errCode, String msg) : base(msg)
		{
			// A code from 0 to 65535 gets the 0x8004 prefix, so 5 becomes 0x80040005.
			if ((errCode >> 16) == 0)
			{
				errCode = errCode | unchecked((int)0x80040000);
			}
			this.HResult = errCode;
		}
		public int Code
		{
			get { return this.HResult; }
		}
	}
}
