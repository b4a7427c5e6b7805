using System;
using System.Runtime.Serialization;

namespace Landeno.Ralneren.UldExtensions.DataTypes
{
    /// <summary>
    /// Type containing accessory combinations
    /// </summary>
    [Serializable]
    [DataContract]
    public class AccessoryCombination
    {
        /// <summary>
        /// Combination id
        /// </summary>
        [DataMember]
        public int CombinationId { get; set; }

        /// <summary>
        /// Long name description
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Number
        /// </summary>
        [DataMember]
        public string Number { get; set; }

        /// <summary>
        /// Additional text 1
        /// </summary>
        [DataMember]
        public string AdditionalText1 { get; set; }

        /// <summary>
        /// Additional text 2
        /// </summary>
        [DataMember]
        public string AdditionalText2 { get; set; }

        /// <summary>
        /// Additional text 3
        /// </summary>
        [DataMember]
        public string AdditionalText3 { get; set; }

        /// <summary>
        /// Additional text 4
        /// </summary>
        [DataMember]
        public string AdditionalText4 { get; set; }

        /// <summary>
        /// Additional text 5
        /// </summary>
        [DataMember]
        public string AdditionalText5 { get; set; }

        /// <summary>
        /// Additional text 6
        /// </summary>
        [DataMember]
        public string AdditionalText6 { get; set; }

        /// <summary>
        /// Additional text 7
        /// </summary>
        [DataMember]
        public string AdditionalText7 { get; set; }

        /// <summary>
        /// Additional text 8
        /// </summary>
        [DataMember]
        public string AdditionalText8 { get; set; }

        /// <summary>
        /// Additional text 9
        /// </summary>
        [DataMember]
        public string AdditionalText9 { get; set; }

        /// <summary>
        /// Additional text 10
        /// </summary>
        [DataMember]
        public string AdditionalText10 { get; set; }
    }
}
