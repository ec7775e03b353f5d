using System;

namespace Cynora.Utils {
	/// <summary>
	/// Represents the version number of an application
	/// </summary>	
	public abstract class AbstractVersionCode<T> : IComparable<T>, IVersionCode
		where T : AbstractVersionCode<T> {
		private static readonly char[] VERSION_CODE_SEPARATOR = new char[] { '.' };

		protected AbstractVersionCode(string versionCode) {
			this.Init(versionCode);
		}

		/// <summary>
		/// Gets Major
		/// </summary>
		public int Major { get; protected set; }

		/// <summary>
		/// Gets Minor
		/// </summary>
		public int Minor { get; protected set; }

		/// <summary>
		/// Gets Build
		/// </summary>
		public int Build { get; protected set; }

		/// <summary>
		/// Compares the current version number to another and indicates the actual ordinal relationship between them
		/// </summary>
		/// <param name="other">The other version number to compare against</param>
		/// <returns>
		/// &gt; 0 if this version number is greater than other
		/// = 0 if this version number is equal to other
		/// &lt; 0 if this version number is less than other
		/// </returns>
		public int CompareTo(T other) {
			if (other == null) {
				return 1;
			}
			
			if (this.Major < other.Major) {
				return -1;
			} else if (this.Major > other.Major) {
				return 1;
			}
			
			if (this.Minor < other.Minor) {
				return -1;
			} else if (this.Minor > other.Minor) {
				return 1;
			}
			
			if (this.Build < other.Build) {
				return -1;
			} else if (this.Build > other.Build) {
				return 1;
			}

			return 0;
		}

		public override string ToString() {
			return string.Format("{0}.{1}.{2}", this.Major, this.Minor, this.Build);
		}

		void Init(string versionCode) {
			string[] components = versionCode.Split(AbstractVersionCode<T>.VERSION_CODE_SEPARATOR);
			
			this.Major = Convert.ToInt32(components[0]);
			this.Minor = (components.Length > 1) ? Convert.ToInt32(components[1]) : 0;
			this.Build = (components.Length > 2) ? Convert.ToInt32(components[2]) : 0;
		}
	}
}
