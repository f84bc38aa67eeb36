/*
 * Maps an int idx to a caption string, held as a list of rows.
 */
using System.Collections.Generic;

namespace DLL_DataTables
{
    public class ErrorCodeData
    {
        public int idx;
        public string caption;
    }

    public class ErrorCodeTable
    {
        public List<ErrorCodeData> erlist;
    }
}
