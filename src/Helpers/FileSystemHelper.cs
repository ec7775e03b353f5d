/*
 * Path helpers for Resources paths, which always use '/' whatever the platform.
 */
using System.Linq;

namespace Cynora.Helpers {
	public static class FileSystemHelper {
		/// <summary>
		/// Joins the non-empty parts with single '/' separators: ("a/", "b") gives "a/b".
		/// </summary>
		public static string Combine(params string[] parts) {
			return string.Join("/", parts.Where(p => !string.IsNullOrEmpty(p)).Select(p => p.Replace('\\', '/').Trim('/')).ToArray());
		}

		/// <summary>
		/// The folder part of a path: "Data/Regions/city-1" gives "Data/Regions", a bare name "".
		/// </summary>
		public static string GetBasePath(string path) {
			string normalized = path.Replace('\\', '/');
			int index = normalized.LastIndexOf('/');
			return index < 0 ? string.Empty : normalized.Substring(0, index);
		}
	}
}
