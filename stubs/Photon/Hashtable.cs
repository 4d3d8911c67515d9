// plain stand-in for ExitGames.Client.Photon.Hashtable (missing keys read as null)
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }

        internal void Merge(Hashtable changes)
        {
            if (changes == null) return;
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(changes))
            {
                if (kv.Value == null) Remove(kv.Key); else base[kv.Key] = kv.Value;
            }
        }
    }
}
