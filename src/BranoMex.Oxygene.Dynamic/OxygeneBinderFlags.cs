/*
 * Bit flags that select how a call is bound; each bit has alias names, so for example Constructor
 * and StaticCall are the same value.
 */
using System;

namespace BranoMex.Oxygene.Dynamic {
    [Flags]
    public enum OxygeneBinderFlags {
        None = 0,
        Unwrap = 1 << 0,
        ExplicitConversion = Unwrap,
        StaticCall = 1 << 1,
        Constructor = StaticCall,
        PropertyGet = 1 << 2,
        GetMember = PropertyGet,
        Getter = PropertyGet,
        PropertySet = 1 << 3,
        SetMember = PropertySet,
        Setter = PropertySet,
        OptCall = 1 << 4,
        RequireSomething = OptCall
    }
}
