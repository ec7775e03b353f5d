/*
 * Supplies the four standard exception constructors, including the protected serialization one, so
 * callers can raise and serialize a type-argument-specific error.
 */
using System;
using System.Runtime.Serialization;

namespace Cynora.Exceptions {
	public class TypeArgumentException : Exception {
		public TypeArgumentException() {
		}

		public TypeArgumentException(string message) : base(message) {			
		}

		public TypeArgumentException(string message, Exception inner) : base(message, inner) {
		}

		protected TypeArgumentException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}
}
