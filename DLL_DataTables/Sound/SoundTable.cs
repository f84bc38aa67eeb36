/*
 * Lists sounds by sound_id, each with three file name strings.
 */
using System.Collections.Generic;

namespace DLL_DataTables.Sound
{
    public class SoundDataDesc
    {
        public string sound_id;
        public string filename1;
        public string filename2;
        public string filename3;
    }

    public class SoundTable
    {
        public List<SoundDataDesc> sound_list;
    }
}
