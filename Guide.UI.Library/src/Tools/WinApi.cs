using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Jaldanex.Guide.Interop
{
	/// <summary>
	/// Collection of static methods to access win32 functions.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1405:DebugAssertMustProvideMessageText", Justification = "We don't care since this is just a wrapper.")]
	public static class WinApi
	{
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern int StrCmpLogicalW(String psz1, String psz2);
	}
}
