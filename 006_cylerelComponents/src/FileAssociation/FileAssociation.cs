using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace cylerel.Components.FileAssociation {
	/// <summary>
	/// Bit flags, so values combine with bitwise OR; each value must stay a distinct bit.
	/// </summary>
	[Flags]
	public enum EditFlags : uint {
		None                = 0x00000000,
		Exclude             = 0x00000001,
		Show                = 0x00000002,
		HasExtension        = 0x00000004,
		NoEdit              = 0x00000008,
		NoRemove            = 0x00000010,
		NoNewVerb           = 0x00000020,
		NoEditVerb          = 0x00000040,
		NoRemoveVerb        = 0x00000080,
		NoEditDesc          = 0x00000100,
		NoEditIcon          = 0x00000200,
		NoEditDflt          = 0x00000400,
		NoEditVerbCmd       = 0x00000800,
		NoEditVerbExe       = 0x00001000,
		NoDDE               = 0x00002000,
		NoEditMIME          = 0x00008000,
		OpenIsSafe          = 0x00010000,       // allow Open and Invoke Command verbs to appear on untrusted files
		AlwaysUnsafe        = 0x00020000,       // potentially unsafe verbs shown on Edit menu like normal ones
		AlwaysShowExtension = 0x00040000,       // show the file extension, even if the class is named
		NoRecentDocuments   = 0x00100000,       // suppress updating GetRecentDocs MRU list
	}
	/// <summary>
	/// Kinds a registered file type can be perceived as; None means no perceived kind.
	/// </summary>
	public enum PerceivedTypes {
		None		= 0,
		Image		= 1,
		Text		= 2,
		Audio		= 3,
		Video		= 4,
		Compressed	= 5,
		System		= 6,
	}
}
