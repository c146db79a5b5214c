/*
 * Combinable bit flags; each nonzero value is a distinct power of two.
 */
using System;

namespace Daltavik.Database.Schema
{
	[Flags]
	public enum ClearStatus
	{
		/// <summary>
		/// Zero means no flag is set.
		/// </summary>
		NotClear = 0,
		Cleared = 1,
		NoDamege = 2,
		ClearTargetTime = 4,

	}


}
