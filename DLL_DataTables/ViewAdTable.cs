/*
 * Maps each ViewAdType to two reward values, held in a dictionary.
 */
using System.Collections.Generic;
using DLL_Common.UserAssets;

namespace DLL_DataTables
{
    public class ViewAdDesc
    {
        public int reward_v1;
        public int reward_v2;
    }

    public class ViewAdTable
    {
        public Dictionary<ViewAdType, ViewAdDesc> dic_viewAd;
    }
}
