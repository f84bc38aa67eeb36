/*
 * Lists asset bundle entries, each with a name, version, uri and local flag. The list starts
 * empty.
 */
using System.Collections.Generic;

namespace DLL_Common.VersionControls
{
    public class AssetFileInfo
    {
        public string assetname;
        public int    version;
        public string uri;
        public bool   local;
    }

    public class AssetFileListContext
    {
        public List<AssetFileInfo> assetbundles = new List<AssetFileInfo>();
    }
}
