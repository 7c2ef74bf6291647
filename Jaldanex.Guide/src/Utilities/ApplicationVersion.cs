/*
 * Holds a version number made of major, minor, subminor, an optional revision and a suffix, and
 * turns text into one. Text reaches the type through Parse, either directly or from the product
 * version of the assembly holding this class. Comparisons check the parts from most to least
 * significant. A part set to the sentinel matches any value on the other side. Equality and the
 * ordering operators are built on that one comparison.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

using log4net;

namespace Jaldanex.Guide.Utilities
{
	/// <summary>
	/// Class that represents a version number like 3.0.1.0 (or major.minor.subminor.revision).
	/// </summary>
	[Serializable]
    public sealed class ApplicationVersion : IComparable<ApplicationVersion>, IComparable
    {
        public int Major { get; }
		public int Minor { get; }
		public int Subminor { get; }
		public long Revision { get; }
        public string Suffix { get; }

        /// <summary>
        /// Marks a part as unspecified. Comparisons treat it as matching anything, and
        /// VersionString leaves it out when it is the revision.
        /// </summary>
        private const int UNSPECIFIED_PART = -1;

		public string VersionString
		{
			get
			{
				var revisionPart = (Revision == UNSPECIFIED_PART) ? string.Empty : "." + Revision;
				return $"{Major}.{Minor}.{Subminor}{revisionPart}{Suffix}";
			}
		}

        /// <summary>
        /// Leaves the revision unspecified, so this version compares equal to every revision of the
        /// same three parts.
        /// </summary>
        public ApplicationVersion(int major, int minor, int subminor) : this(major, minor, subminor, UNSPECIFIED_PART)
        {
        }

        public ApplicationVersion(int major, int minor, int subminor, long revision) : this(major, minor, subminor, revision, string.Empty)
        {
        }

        public ApplicationVersion(int major, int minor, int subminor, long revision, string suffix)
        {
			Precondition.IsNotNull(suffix, nameof(suffix));

            Major = major;
            Minor = minor;
            Subminor = subminor;
            Revision = revision;
            Suffix = suffix;
        }

        public override string ToString()
        {
            return VersionString;
        }

		/// <summary>
		/// Drops the revision and suffix, giving a version that matches any revision of
		/// Major.Minor.Subminor.
		/// </summary>
		public ApplicationVersion ToShortVersion()
		{
			return new ApplicationVersion(Major, Minor, Subminor);
		}

		public int CompareTo(ApplicationVersion other)
		{
			var majorCompare = CompareVersionParts(Major, other.Major);
			if (majorCompare != 0)
			{
				return majorCompare;
			}

			var minorCompare = CompareVersionParts(Minor, other.Minor);
			if (minorCompare != 0)
			{
				return minorCompare;
			}

			var subminorCompare = CompareVersionParts(Subminor, other.Subminor);
			if (subminorCompare != 0)
			{
				return subminorCompare;
			}

			return CompareVersionParts(Revision, other.Revision);
		}

		/// <summary>
		/// Any argument that is not an ApplicationVersion, null included, raises ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is ApplicationVersion)
			{
				return CompareTo((ApplicationVersion)obj);
			}
			throw new ArgumentException();
		}

		private static int CompareVersionParts(int left, int right)
		{
			// An unspecified part on either side counts as a tie, so the next part decides.
			if (left == UNSPECIFIED_PART || right == UNSPECIFIED_PART)
			{
				return 0;
			}
			// Callers use only the sign of this raw difference.
			return left - right;
		}

		private static int CompareVersionParts(long left, long right)
		{
			if (left == UNSPECIFIED_PART || right == UNSPECIFIED_PART)
			{
				return 0;
			}
			// The long difference is reduced to -1, 0 or +1 so it fits the int result.
			var subtract = left - right;
			if (subtract < 0)
			{
				return -1;
			}
			if (subtract > 0)
			{
				return +1;
			}

			return 0;
		}

		public override bool Equals(object obj)
		{
            if (obj == null)
            {
                return false;
            }
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return Equals((ApplicationVersion)obj);
		}

		/// <summary>
		/// Equality follows CompareTo, so differing suffixes or an unspecified part do not make two
		/// versions unequal.
		/// </summary>
		private bool Equals(ApplicationVersion other)
		{
			return CompareTo(other) == 0;
		}

		public override int GetHashCode()
		{
			return Major + 17*Minor + 31*Subminor;
		}

		/// <summary>
		/// Gets the version of the current executing assembly.
		/// </summary>
		/// <returns>The version of the current (executing) assembly.</returns>
		public static ApplicationVersion GetCurrentApplicationVersion()
		{
			var assembly = Assembly.GetExecutingAssembly();
			// Reads the product version from the file resource of the assembly containing this
			// class, then parses it with the rules below.
			var fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
			var fullVersion = fileVersionInfo.ProductVersion;
			return Parse(fullVersion);
		}
		
		/// <summary>
		/// Parses the specified string.
		/// </summary>
		/// <returns>An <see cref="ApplicationVersion"/> with the expected version numbers.</returns>
		/// <exception cref="System.FormatException">Thrown when the format of the version string is not as expected.</exception>
		/// <exception cref="System.OverflowException">Thrown when one of the version number is bigger than int.MaxValue.</exception>
		public static ApplicationVersion Parse(string versionString)
		{
			var log = LogManager.GetLogger(typeof (ApplicationVersion));
			try
			{
				var regex = new Regex("^(\\d+)\\.(\\d+)\\.(\\d+)(\\.(\\d+)(.*))?$");
				var match = regex.Match(versionString);
				var major = Convert.ToInt32(match.Groups[1].Value);
				var minor = Convert.ToInt32(match.Groups[2].Value);
				var build = Convert.ToInt32(match.Groups[3].Value);
				long revision = match.Groups[5].Success ? Convert.ToInt64(match.Groups[5].Value) : UNSPECIFIED_PART;
				string suffix = match.Groups[6].Success ? match.Groups[6].Value : string.Empty;
				var version = new ApplicationVersion(major, minor, build, revision, suffix);
				return version;
			}
			catch (OverflowException)
			{
				log.ErrorFormat("Overflow in version number in '{0}'.", versionString);
				throw;
			}
			catch (FormatException)
			{
				log.ErrorFormat("Could not parse version string '{0}'.", versionString);
				throw;
			}
		}

		public static bool operator ==(ApplicationVersion left, ApplicationVersion right)
		{
			// The static object.Equals returns true for two nulls and false when only one side is
			// null; otherwise it calls the override.
			return Equals(left, right);
		}

		public static bool operator !=(ApplicationVersion left, ApplicationVersion right)
		{
			return !Equals(left, right);
		}

		public static bool operator <(ApplicationVersion left, ApplicationVersion right)
		{
			// The ordering operators call CompareTo on the left operand.
			return left.CompareTo(right) < 0;
		}

		public static bool operator <= (ApplicationVersion left, ApplicationVersion right)
		{
			return left.CompareTo(right) <= 0;
		}

		public static bool operator >(ApplicationVersion left, ApplicationVersion right)
		{
			return left.CompareTo(right) > 0;
		}

		public static bool operator >= (ApplicationVersion left, ApplicationVersion right)
		{
			return left.CompareTo(right) >= 0;
		}
    }
}
