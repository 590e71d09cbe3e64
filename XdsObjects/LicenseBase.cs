using System;

namespace XdsObjects
{
	/// <summary>
	/// Mid-level class for use with Licensing Protection Classes - contains version-specific constants.
	/// </summary>
	internal abstract class LicenseBase
	{
		public const int FormatVersion = 8;

		/// <summary>(obsolete) Filesystem flags</summary>
		protected const int FilesystemFlags = 4;
		
		/// <summary>Mask for function bitfield</summary>
		protected const int FunctionMask = (1 << 14) - 1;
		/// <summary>Mask for license-type bitfield</summary>
		protected const int LicenseTypeMask = ((1 << 2) - 1) << 14;
		/// <summary>Shift for license-type bitfield</summary>
		protected const int LicenseTypeShift = 14;

		internal const int SizeSmall = 4;
		internal const int SizeMedium = 6;
		internal const int SizeLarge = 8;
		internal const int ReleaseMonth = 10;
						
		/// <summary>
		/// This date is built from ReleaseMonth, so changing that constant moves it.
		/// </summary>
		internal static DateTime ReleaseDate = new DateTime(2007, ReleaseMonth, 1);

		/// <summary>
		/// The low 14 bits hold the function field and bits 14-15 hold the license type, filling
		/// the ushort exactly. For example, 0xC005 gives function 5 and type 3.
		/// </summary>
		internal ushort FunctionBits;
		internal DateTime StartDate;
		internal ushort MajorVersion;
		internal ushort MinorVersion;
		internal DateTime ExpiryDate = DateTime.MinValue;
	}
}
