/*
 * Plain serializable record of an accessory combination's id, name, number and additional texts,
 * with no logic.
 */
using System;
using System.Collections.Generic;

namespace Structure.ULDAccessories.ULDModifications
{
    [Serializable]
    public class ULDAccessoryCombination
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public List<string> AdditionalTexts { get; set; }
    }
}
