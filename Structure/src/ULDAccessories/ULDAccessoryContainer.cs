/*
 * Bundles everything one export carries: accessories, combinations, modifications and their files.
 * The modification map is written through DeepDictionaryConverter because its keys are integer
 * lists.
 */
using Newtonsoft.Json;
using Structure.ULDAccessories.ULDModifications;
using Structure.ULDAccessories.Shared;
using System;
using System.Collections.Generic;

namespace Structure.ULDAccessories
{
    [Serializable]
    public class ULDAccessoryContainer
    {
        public List<ULDAccessory> Accessories { get; set; } = new List<ULDAccessory>();
        public List<ULDAccessoryCombination> Combinations { get; set; } = new List<ULDAccessoryCombination>();
        [JsonConverter(typeof(DeepDictionaryConverter<List<int>, ULDModification>))]
        public Dictionary<List<int>, ULDModification> Modifications { get; set; } = new Dictionary<List<int>, ULDModification>();
        public List<ULDAccessoryContainerFile> Files { get; set; } = new List<ULDAccessoryContainerFile>();
    }
}
