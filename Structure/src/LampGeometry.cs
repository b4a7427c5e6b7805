/*
 * LampGeometry extends Geometry with lamp-specific data: a LampDataObj, maintenance factors,
 * groups, a lamp type ID, and landeno-defined texts and values such as name, number, description,
 * lamp color, GTIN and update GUID. All of these are read and written through the base class
 * helpers. Its Files list also holds two special files, the picture with NodeSubType 5 and the
 * photometry file with NodeSubType 3, and each is found as the first matching entry. Clone
 * deep-copies the object through a BinaryFormatter round trip, and GetLampHash combines lamp data,
 * spectrum, infos, maintenance factors and the photometry checksum into one MD5-based string.
 */
using StructureEnums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    [Serializable]
    public class LampGeometry : Geometry, ICloneable
    {
        private LampDataObj _lampData;

        private List<LampMF> _lampMFs = new List<LampMF>();

        private List<Group> _groups = new List<Group>();
        /// <summary>
        /// LampTypeID starts at -1.
        /// </summary>
        private int _lampTypeID = -1;

        /// <summary>
        /// Every new instance gets NodeType 1 and NodeSubType 2. Deserialization in Clone does not
        /// run this constructor; it restores the stored values instead.
        /// </summary>
        public LampGeometry()
        {
            NodeType = 1;
            NodeSubType = 2;
        }

        public File Picture
        {
            get
            {
                // The null-conditional check skips null entries, and only the first file with
                // NodeSubType 5 counts as the picture.
                return Files.FirstOrDefault(file => file?.NodeSubType == 5);
            }
           
            set
            {
                // removed is set only when an existing picture was replaced, which stops the
                // append below from adding a second picture.
                var removed = false;
                for (var i = 0; i < Files.Count; i++)
                {
                    if (Files[i]?.NodeSubType == 5)
                    {
                        // Remove picture
                        if (value == null)
                        {
                            // Setting null deletes only the first picture entry; if no picture is
                            // present, nothing changes.
                            Files.RemoveAt(i);
                            break;
                        }

                        // The subtype is stamped onto the new file, whatever it was before, so the
                        // getter finds it again.
                        value.NodeSubType = 5;
                        Files[i] = value;
                        removed = true;
                        break;
                    }
                }

                // When no picture exists yet, a non-null file is appended with subtype 5, and a
                // null value does nothing.
                if (!removed && value != null)
                {
                    value.NodeSubType = 5;
                    Files.Add(value);
                }
            }
        }

        public string UpdateGUID
        {
            // The value is stored as a landeno-defined info of type UpdateGUID, and an empty
            // string is returned when none is set; EanGtin below works the same way with type
            // GTIN.
            get => GetLandenoDefinedInfoValue(InfoTypes.UpdateGUID, String.Empty);
            set => SetLandenoDefinedInfoValue(InfoTypes.UpdateGUID, value);
        }

        public LanguageDependentInformation Description
        {
            // Returns the landeno-defined LDI of type Description as the base class finds it; the
            // setter accepts only an LDI of that type.
            get => GetLandenoDefinedLDI(LanguageDependentInfoTypes.Description);
            set
            {
                // A null value also fails this pattern, so null throws ArgumentException just like
                // a wrong type or a non-landeno-defined LDI.
                if (value is { InformationTypeID: (int)LanguageDependentInfoTypes.Description, LandenoDefined: 1 })
                {
                    SetLandenoDefinedLDI(value);
                }
                else
                {
                    throw new ArgumentException("The LDI is null, has the wrong information type or is not landeno defined!");
                }
            }
        }

        public string EanGtin
        {
            get => GetLandenoDefinedInfoValue(InfoTypes.GTIN, String.Empty);
            set => SetLandenoDefinedInfoValue(InfoTypes.GTIN, value);
        }

        /// <summary>
        /// Deep copy through an in-memory BinaryFormatter round trip: the Files list, LampData,
        /// groups and maintenance factors are rebuilt as new instances, and the stream is rewound
        /// before it is read back.
        /// </summary>
        public object Clone()
        {
            object retObject;
            using (var memoryStream = new System.IO.MemoryStream())
            {
                var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                binaryFormatter.Serialize(memoryStream, this);
                memoryStream.Position = 0;

                retObject = binaryFormatter.Deserialize(memoryStream);
                memoryStream.Close();
            }
            return retObject;
        }

        /// <summary>
        /// Unlike the Picture setter, this stores the file as given without setting NodeSubType, so
        /// PhotometryFile finds it afterwards only if its NodeSubType is already 3.
        /// </summary>
        private void SetPhotometryFile(File photometryFile)
        {
            var removed = false;
            for (var i = 0; i < Files.Count; i++)
            {
                if (Files[i]?.NodeSubType == 3)
                {
                    // A null argument is written into this slot, so the old file is replaced by a
                    // null entry that the getter's null check skips.
                    Files[i] = photometryFile;
                    removed = true;
                    break;
                }
            }

            // When no photometry file exists yet, a non-null file is appended and null is ignored.
            if (!removed && photometryFile != null)
            {
                Files.Add(photometryFile);
            }
        }

        /// <summary>
        /// Sets the name for a given language
        /// </summary>
        /// <param name="langID">the language id</param>
        /// <param name="name">the content to insert</param>
        public void SetName(int langID, string name)
        {
            // Name, number, lamp color and description strings are all stored as landeno-defined
            // LDIs through the base class helper, keyed by info type and language ID.
            SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, langID, name);
        }

        /// <summary>
        /// Gets the stored name for a given language
        /// </summary>
        /// <param name="langID">the language id</param>
        /// <returns>Returns the stored name for a given language
        /// </returns>
        public string GetName(int langID)
        {
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }

        /// <summary>
        /// Sets the part number for a given language
        /// </summary>
        /// <param name="langID">the language id</param>
        /// <param name="name">the content to insert</param>
        public void SetNumber(int langID, string name)
        {
            SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Number, langID, name);
        }

        /// <summary>
        /// Gets the stored part number for a given language
        /// </summary>
        /// <param name="langID">the language id</param>
        /// <returns>Returns the stored part number for a given language
        /// </returns>
        public string GetNumber(int langID)
        {
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.Number, langID);
        }

        /// <summary>
        /// Returns the lamp color
        /// </summary>
        public string GetLampColor(int langID)
        {
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.LampColor, langID);
        }

        /// <summary>
        /// Sets the lamp color
        /// </summary>
        public void SetLampColor(int langID, string lampColor)
        {
            SetLandenoDefinedLDIString(LanguageDependentInfoTypes.LampColor, langID, lampColor);
        }

        public override string ToString()
        {
            // Uses the name stored for language 0; for example, ID 12 with the name "T5" gives "12
            // - T5".
            return ID + " - " + GetName(0);
        }

        /// <summary>
        /// Sets the description for a given language
        /// </summary>
        /// <param name="langID">languag id</param>
        /// <param name="description">the content</param>
        public void SetDescription(int langID, string description)
        {
            SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Description, langID, description);
        }

        /// <summary>
        /// Gets the stored description for a given language
        /// </summary>
        /// <param name="langID">the language id</param>
        /// <returns>Returns the store description for a given language</returns>
        public string GetDescription(int langID)
        {
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.Description, langID);
        }

        [Obsolete("Use Property EanGtin instead")]
        public void SetEanGtin(string ean)
        {
            SetLandenoDefinedInfoValue(InfoTypes.GTIN, ean);
        }

        [Obsolete("Use Property EanGtin instead")]
        public string GetEanGtin()
        {
            return GetLandenoDefinedInfoValue(InfoTypes.GTIN, string.Empty);
        }

        /// <summary>
        /// LampData and SpectrumRef must be non-null, or a NullReferenceException is thrown. Values
        /// are appended without separators, and doubles use the current culture's number format, so
        /// the resulting string depends on that culture.
        /// </summary>
        public string GetLampHash()
        {
            System.Text.StringBuilder toHash = new System.Text.StringBuilder();

            toHash.Append(LampData.CIELampType);
            toHash.Append(LampData.ColorIndex);
            toHash.Append(LampData.ControlGearType);
            toHash.Append(LampData.CorrectionFactor);
            toHash.Append(LampData.EmergencyBallastLumenFactor);
            toHash.Append(LampData.Flux);
            toHash.Append(LampData.ILCOS);
            toHash.Append(LampData.LifeTime);
            toHash.Append(LampData.Manufacturer);
            toHash.Append(LampData.Power);
            toHash.Append(LampData.SocketType);
            toHash.Append(LampData.Voltage);
            // SpectrumRef comes from the base class, and its own CreateHash result is nested
            // inside this string.
            toHash.Append(SpectrumRef.CreateHash());

            // Lists are walked in their stored order, so the same entries in a different order
            // give a different hash.
            foreach (var ldi in LangDepInfos)
            {
                toHash.Append(ldi.InformationTypeID);
                toHash.Append(ldi.LandenoDefined);
                toHash.Append(ldi.Content);
            }

            foreach (var info in Infos)
            {
                // This one landeno-defined info type is left out, so changing it does not alter the
                // hash.
                if (info.LandenoDefined == 1 && info.InformationTypeID == 24)
                {
                    continue;
                }

                toHash.Append(info.InformationTypeID);
                toHash.Append(info.LandenoDefined);
                toHash.Append(info.Content);
                toHash.Append(info.NumericContent);
            }

            // Unlike LampDataObj.CreateHash, which uses only maintenance factor IDs, this appends
            // each factor's values and leaves out the IDs.
            foreach (var ldc_MF in LampMFs)
            {
                toHash.Append(ldc_MF.BurningTime);
                toHash.Append(ldc_MF.LumenMaintenanceFactor);
                toHash.Append(ldc_MF.SurvivalFactor);
            }

            // Without a photometry file, nothing is appended for it.
            if (PhotometryFile != null)
            {
                toHash.Append(PhotometryFile.Checksum);
            }
            return Landeno.Security.Cryptography.MD5Hash.ComputeHash(toHash.ToString());
        }

        public int LampTypeID
        {
           get => _lampTypeID;
            set => _lampTypeID = value;
        }

        public List<Group> Groups
        {
            get => _groups;
            set => _groups = value;
        }

        public LanguageDependentInformation Name
        {
            get => GetLandenoDefinedLDI(LanguageDependentInfoTypes.Name);
            set
            {
                // Same check as Description: null, another type or LandenoDefined other than 1
                // throws.
                if (value is { InformationTypeID: (int)LanguageDependentInfoTypes.Name, LandenoDefined: 1 })
                {
                    SetLandenoDefinedLDI(value);
                }
                else
                {
                    throw new ArgumentException("The LDI is null, has the wrong information type or is not dialdefined!");
                }
            }
        }

        public LanguageDependentInformation LampColor
        {
            get => GetLandenoDefinedLDI(LanguageDependentInfoTypes.LampColor);
            set
            {
                // Same check as Description: null, another type or LandenoDefined other than 1
                // throws.
                if (value is { InformationTypeID: (int)LanguageDependentInfoTypes.LampColor, LandenoDefined: 1 })
                {
                    SetLandenoDefinedLDI(value);
                }
                else
                {
                    throw new ArgumentException("The LDI is null, has the wrong information type or is not dialdefined!");
                }
            }
        }

        /// <summary>
        /// GetLampHash reads this property without a null check.
        /// </summary>
        public LampDataObj LampData
        {
            get => _lampData;
            set => _lampData = value;
        }

        public File PhotometryFile
        {
            // Returns the first non-null file with NodeSubType 3, or null when there is none.
            get => Files.FirstOrDefault(file => file?.NodeSubType == 3);
            set => SetPhotometryFile(value);
        }

        public List<LampMF> LampMFs
        {
            get => _lampMFs;
            // The setter replaces the list object itself; later changes made through the old
            // reference are no longer seen here.
            set => _lampMFs = value;
        }
    }
}
