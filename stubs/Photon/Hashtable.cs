// Stand-in for Photon's ExitGames.Client.Photon.Hashtable (PUN 2's property table).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Photon's property table: a dictionary whose indexer gives null for a missing key.
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                TryGetValue(key, out object value);
                return value;
            }
            set
            {
                base[key] = value;
            }
        }
    }
}
