/*
 * A mail message holder: a caption plus a list of values, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace DLL_Common
{
    public class MailCustomMsg
    {
        public string caption;
        public List<string> values = new List<string>();
    }
}
