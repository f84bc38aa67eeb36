/*
 * One list of box rows, each with tcbox_idx plus name, icon and box_open strings.
 */
using System.Collections.Generic;

namespace DLL_DataTables.DropContainers
{
    public class TCBoxPrimeInfo
    {
        public int tcbox_idx;
        public string name;
        public string icon;
        public string box_open;
    }

    public class TCBoxDataTable
    {
        public List<TCBoxPrimeInfo> tcbox_list;
    }
}
