/*
 * kvMiniBanner holds banner data with its timestamps. ToClient copies it into the smaller
 * MiniBanner and replaces the end and current times with a remaining-seconds count.
 */
using System;

namespace DLL_Common.UserAssets.KeyValueProperties
{
    public class DeckEnvironment
    {
        public int actDeckID = 1;
    }

    public class kvMiniBanner
    {
        public long     SICODE;
        public string   bundle;
        public string   prefab;
        public bool     isExpire;
        public DateTime nx_rf_dt;
        public DateTime end_dt;
        public DateTime cur_dt;

        public int      remainsec
        {
            // Truncates toward zero: an end_dt 90.7 seconds after cur_dt gives 90. An end_dt
            // earlier than cur_dt gives a negative value.
            get => (int)(end_dt - cur_dt).TotalSeconds;
        }

        public MiniBanner ToClient()
        {
            MiniBanner o = new MiniBanner();
            o.SICODE = this.SICODE;
            o.bundle = this.bundle;
            o.prefab = this.prefab;
            o.isExpire = this.isExpire; 
            o.remainsec = this.remainsec;

            return o;
        }
    }

    public class MiniBanner
    {
        public long     SICODE;
        public bool     isExpire;
        public int      remainsec;

        public string bundle;
        public string prefab;
    }
}
