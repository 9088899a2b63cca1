/*
 * Serializable record of one key binding: modifier flags, key name and code, and the command it
 * triggers.
 */
using System;

namespace DallaRixModel
{
    [Serializable]
    public struct HotKeyObject
    {
        public bool isCtl;
        public bool isShift;
        public bool isAlt;
        public string key;
        public string cmd;
        public int keyCode;
    }
}
