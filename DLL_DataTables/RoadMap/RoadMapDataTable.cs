/*
 * Loads roadmap rows as a list, then builds a lookup by idx from that list after deserialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using DLL_Common.Enums;

namespace DLL_DataTables.RoadMap
{
    public class RoadMapDesc
    {
        public int idx;
        public int bbid;
        public int btpt;
        public RewardType reward_type;
        public int reward_v1;
        public int reward_v2;
    }

    public class RoadMapDataTable
    {
        public List<RoadMapDesc> roadmap_list;
        public Dictionary<int, RoadMapDesc> dic_roadmap = new Dictionary<int, RoadMapDesc>();

        /// <summary>
        /// Runs after a serializer that honours OnDeserialized has filled roadmap_list, which must
        /// be present by then. Each row is stored in dic_roadmap under its idx, so when two rows
        /// share an idx the later one wins. If nothing calls this method, the dictionary stays
        /// empty.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext _context)
        {
            foreach (RoadMapDesc desc in roadmap_list)
                dic_roadmap[desc.idx] = desc;
        }
    }
}
