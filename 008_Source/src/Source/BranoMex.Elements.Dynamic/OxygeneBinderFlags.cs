using System;

namespace BranoMex.Oxygene.Dynamic {
    [Flags]
    public enum OxygeneBinderFlags {
        None = 0,
        Unwrap = 1 << 0,
        PropertyGet = 1 << 2,
        PropertySet = 1 << 3
    }
}
