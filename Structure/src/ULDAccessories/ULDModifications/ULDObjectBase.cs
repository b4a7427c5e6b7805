/*
 * Shared base that gives each path node the ULDId that Merge matches on; IsMapped is kept out of
 * JSON.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;

namespace Structure.ULDAccessories.ULDModifications
{
    [Serializable]
    public abstract class ULDObjectBase
    {
        public int ULDId { get; set; }
        [JsonIgnore]
        public bool IsMapped { get; set; }
    }
}
