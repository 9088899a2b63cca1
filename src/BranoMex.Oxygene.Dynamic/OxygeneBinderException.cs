/*
 * Defines two exceptions for binding failures. One has the usual constructors, including the
 * serialization one; the other reports ambiguous overloads and keeps the candidate methods.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace BranoMex.Oxygene.Dynamic {
    public class OxygeneBinderException : Exception {

        public OxygeneBinderException(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }

        public OxygeneBinderException(string message, Exception innerException)
            : base(message, innerException) {
        }

        public OxygeneBinderException(string message)
            : base(message) {
        }

        public OxygeneBinderException() {
        }
    }

    public class OxygeneAmbigiousOverloadException : Exception {
        private System.Reflection.MethodBase[] fOverloads;

        public OxygeneAmbigiousOverloadException(System.Reflection.MethodBase[] aOverloads) : base(Properties.Resources.strAmbigiousOverloadStr) {
            fOverloads = aOverloads;
        }

        /// <summary>
        /// Joins the stored candidates with commas inside the formatted resource message, so the
        /// text names each clashing overload.
        /// </summary>
        public override string ToString() {
            return string.Format(Properties.Resources.strAmbigiousOverload, string.Join(",",fOverloads.Select(c=>c.ToString()).ToArray()));
        }
    }
}
