/*
 * Invokes event handlers that may be null (no subscribers).
 */
using System;

namespace Cynora.Utils {
	public static class DelegateUtils {
		public static void SafeInvokeHandlers<T>(Action<T> handlers, T arg) {
			if (handlers != null) {
				handlers(arg);
			}
		}

		public static void SafeInvokeHandlers<T1, T2>(Action<T1, T2> handlers, T1 arg1, T2 arg2) {
			if (handlers != null) {
				handlers(arg1, arg2);
			}
		}
	}
}
