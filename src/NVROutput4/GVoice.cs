/*
 * Keeps one shared ClsVoice and a copy of its voice list for filling combo boxes; init must run
 * before the other methods can find any voices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule]
    internal sealed class G
    {
        public static ClsVoice Voice;

        public static int g_localvoiceindex = 0;

        public static List<ClsVoice.VoiceItem> VoiceLocal = new List<ClsVoice.VoiceItem>();

        public static void init()
        {
            Voice = new ClsVoice();
            Voice.Voices();

            VoiceLocal.Clear();
            foreach (ClsVoice.VoiceItem tmpvoice in Voice.Voices())
            {
                VoiceLocal.Add(tmpvoice);
            }
        }

        /// <summary>
        /// Any failure, such as init not yet run or an index out of range, yields key 0 instead of
        /// an exception.
        /// </summary>
        public static int GetVoiceKeyByIndex(int index)
        {
            int result;
            try
            {
                result = Voice._voicelist[index].key;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = 0;
                ProjectData.ClearProjectError();
            }
            return result;
        }

        public static void addlocalcombo(ComboBox combo)
        {
            // Items are added in VoiceLocal order, so a combo's selected index is also an index
            // into VoiceLocal.
            combo.Items.Clear();

            int lastIndex = checked(G.VoiceLocal.Count - 1);
            for (int i = 0; i <= lastIndex; i = checked(i + 1))
            {
                combo.Items.Add(G.VoiceLocal[i].shortshowname);
            }
        }
    }
}
