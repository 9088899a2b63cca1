/*
 * Stores an argument's mode, fixed at construction and read through Mode.
 */
namespace BranoMex.Oxygene.Dynamic {
    public class OxygeneArgument {
        private OxygeneArgumentMode fMode;

        public OxygeneArgument(OxygeneArgumentMode aMode) {
            fMode = aMode;
        }

        public OxygeneArgumentMode Mode { get { return fMode; } }
    }
}
