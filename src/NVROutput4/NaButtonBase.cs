/*
 * Holds one image path for each button state listed in Flags, with every state other than Normal
 * falling back to the Normal path when it has none of its own. Callers set NormalImagePath and
 * whichever state paths differ, then read any state's path; no state is shared between ImageGroup
 * instances.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
    public class NaButtonBase
    {
        [DebuggerNonUserCode]
        public NaButtonBase()
        {
        }
        /// <summary>
        /// One entry per button state; ImageGroup has a matching path property for each, with
        /// Normal as the base the others fall back to.
        /// </summary>
        public enum Flags
        {
            Normal,
            Hover,
            Down,
            Disable,
            Notify,
            Selected
        }

        public class ImageGroup
        {
            private string _HoverImagePath;
            private string _DownImagePath;
            private string _DisableImagePath;
            private string _NotifyImagePath;
            private string _SelectedImagePath;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _NormalImagePath;

            /// <summary>
            /// Every path starts null, so until NormalImagePath is set every getter returns null.
            /// </summary>
            public ImageGroup()
            {
                _HoverImagePath = null;
                _DownImagePath = null;
                _DisableImagePath = null;
                _NotifyImagePath = null;
                _SelectedImagePath = null;
                NormalImagePath = null;
            }

            public string NormalImagePath
            {
                [DebuggerNonUserCode]
                get
                {
                    return _NormalImagePath;
                }
                [DebuggerNonUserCode]
                set
                {
                    _NormalImagePath = value;
                }
            }
            /// <summary>
            /// Returns its own path unless that is null, else NormalImagePath as read at the time
            /// of the call, so a later change to the normal path shows through. Assigning null
            /// brings the fallback back, but an empty string is not null and is returned as it is.
            /// </summary>
            public string HoverImagePath
            {
                get
                {
                    if (_HoverImagePath == null)
                        return NormalImagePath;
                    else
                        return _HoverImagePath;
                }
                set
                {
                    _HoverImagePath = value;
                }
            }
            /// <summary>
            /// Same fallback as HoverImagePath: a null DownImagePath reads as NormalImagePath.
            /// </summary>
            public string DownImagePath
            {
                get
                {
                    if (_DownImagePath == null)
                        return NormalImagePath;
                    else
                        return _DownImagePath;
                }
                set
                {
                    _DownImagePath = value;
                }
            }
            /// <summary>
            /// Same fallback: with no disable path set, the normal image is returned.
            /// </summary>
            public string DisableImagePath
            {
                get
                {
                    if (_DisableImagePath == null)
                        return NormalImagePath;
                    else
                        return _DisableImagePath;
                }
                set
                {
                    _DisableImagePath = value;
                }
            }
            /// <summary>
            /// Same fallback: a null notify path reads as NormalImagePath.
            /// </summary>
            public string NotifyImagePath
            {
                get
                {
                    if (_NotifyImagePath == null)
                        return NormalImagePath;
                    else
                        return _NotifyImagePath;
                }
                set
                {
                    _NotifyImagePath = value;
                }
            }
            /// <summary>
            /// Same fallback: a null selected path reads as NormalImagePath.
            /// </summary>
            public string SelectedImagePath
            {
                get
                {
                    if (_SelectedImagePath == null)
                        return NormalImagePath;
                    else
                        return _SelectedImagePath;
                }
                set
                {
                    _SelectedImagePath = value;
                }
            }
        }
    }
}
