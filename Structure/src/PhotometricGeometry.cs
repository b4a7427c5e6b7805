/*
 * Models a photometric geometry node (node type 1, sub type 3) on top of the Geometry base class.
 * Most of its fields come from four sources. Typed entries in the inherited m_Infos and
 * m_LangDepInfos lists are matched by InformationTypeID and LandenoDefined. Values go through the
 * inherited GetLandenoDefinedInfoValue and SetLandenoDefinedInfoValue helpers. Photometric fields
 * are forwarded to a PhotometryData object, and C-plane heights to a GeometryHeightLEO object.
 * Setters for the forwarded fields recreate their target object if it was set to null; getters do
 * not.
 */
using System;
using System.Collections.Generic;
using StructureEnums ;


namespace Structure
{
    [Serializable()]
    public class PhotometricGeometry : Geometry
    {
        private PhotometryData m_PhotoData;
        private GeometryHeightLEO m_CHeights;
        private List<PhotometryMF> m_PhotometryMFs = new List<PhotometryMF>();

        /// <summary>
        /// Both helper objects are created here, so the forwarding getters work on a new instance.
        /// </summary>
        public PhotometricGeometry()
        {
            this.NodeType = 1;
            this.NodeSubType = 3;
            this.m_PhotoData = new PhotometryData();
            this.m_CHeights = new GeometryHeightLEO();
        }

        #region Exclusive Properties
        /// <summary>
        /// Read-only. Returns the first entry with type 0 and LandenoDefined 1, or null.
        /// </summary>
        public LanguageDependentInformation Name
        {
            get
            {
                foreach (LanguageDependentInformation ldi in m_LangDepInfos)
                {
                    if (ldi.InformationTypeID == 0 && ldi.LandenoDefined == 1)
                    {
                        return ldi;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Socket is the Information entry with type 55 and LandenoDefined 1. The getter returns the
        /// first match or null.
        /// </summary>
        public Information Socket
        {
            get
            {
                foreach (Information inf in m_Infos)
                {
                    if (inf.InformationTypeID == 55 && inf.LandenoDefined == 1)
                    {
                        return inf;
                    }
                }
                return null;
            }
            // A null value is ignored, so the setter cannot clear the socket.
            set
            {
                if (value == null)
                    return;

                // Walking backward keeps RemoveAt from shifting entries not yet checked, so every
                // matching entry is removed, not only the first.
                for (int i = (m_Infos.Count - 1); i >= 0; i--)
                {
                    Information inf = m_Infos[i];
                    if (inf.InformationTypeID == 55 && inf.LandenoDefined == 1)
                    {
                        m_Infos.RemoveAt(i);
                    }
                }

                // The value is added as given. If its type is not 55 with LandenoDefined 1, the
                // getter will not find it.
                m_Infos.Add(value);
            }
        }

        /// <summary>
        /// Same scheme as Socket, for the Information entry with type 56 and LandenoDefined 1; the
        /// getter returns the first match or null.
        /// </summary>
        public Information PowerRange
        {
            get
            {
                foreach (Information inf in m_Infos)
                {
                    if (inf.InformationTypeID == 56 && inf.LandenoDefined == 1)
                    {
                        return inf;
                    }
                }
                return null;
            }
            // Null is ignored here as well, and all earlier type 56 entries are removed before the
            // new value is added.
            set
            {
                if (value == null)
                    return;

                for (int i = (m_Infos.Count - 1); i >= 0; i--)
                {
                    Information inf = m_Infos[i];
                    if (inf.InformationTypeID == 56 && inf.LandenoDefined == 1)
                    {
                        m_Infos.RemoveAt(i);
                    }
                }

                // The value is added as given. If its type is not 56 with LandenoDefined 1, the
                // getter will not find it.
                m_Infos.Add(value);
            }
        }

        [Obsolete("Please use the OverrideModelGeometryEnum")]
        public bool OverrideModelGeometry
        {
            // Only a stored value of exactly 1 counts as true; 0, 2 or any other number reads as
            // false.
            get
            {
                double value = GetLandenoDefinedInfoValue(InfoTypes.LANDENO_INFOTYPE_LUM_OVERRIDE_MODELGEOMETRY, 0);
                if (value == 1)
                    return true;
                return false;
            }
            set
            {
                // True is stored as 1 and false as 0, so a value written here reads back
                // unchanged.
                SetLandenoDefinedInfoValue(InfoTypes.LANDENO_INFOTYPE_LUM_OVERRIDE_MODELGEOMETRY, (value ? 1 : 0));
            }
        }

        public OverrideModelGeometryEnum OverrideModelGeometryEnum
        {
            get
            {
                double value = GetLandenoDefinedInfoValue(InfoTypes.LANDENO_INFOTYPE_MODEL_OVERRIDE_MODELGEOMETRY_ENUM, 0);
                // The explicit cast truncates toward zero, so a stored 2.7 reads as enum value 2.
                // A number with no named member still gives an enum value.
                OverrideModelGeometryEnum modelGeometry = (OverrideModelGeometryEnum)value;
                return modelGeometry;
            }
            set
            {
                // Stores the enum's integer value, which the getter casts back.
                SetLandenoDefinedInfoValue(InfoTypes.LANDENO_INFOTYPE_MODEL_OVERRIDE_MODELGEOMETRY_ENUM, (int)value);
            }
        }

        /// <summary>
        /// Stored and read through the InfoTypes.LDCRotation entry, with no range check.
        /// </summary>
        public double LDCRotation
        {
            get { return GetLandenoDefinedInfoValue(InfoTypes.LDCRotation, 0); }
            set { SetLandenoDefinedInfoValue(InfoTypes.LDCRotation, value); }
        }

        public File LDC
        {
            // The LDC file is the first entry in Files with NodeSubType 3.
            get
            {
                foreach (File file in Files)
                {
                    if (file.NodeSubType == 3)
                        return file;
                }
                return null;
            }
            set
            {
                bool fileFound = false;
                // Replaces the first sub type 3 file in place, or removes it when value is null. In this branch, the
                // sub type of value is left as it is.
                for (int i = 0; i < Files.Count; i++)
                {
                    if (this.Files[i].NodeSubType == 3)
                    {
                        fileFound = true;
                        if (value == null)
                            this.Files.RemoveAt(i);
                        else
                            this.Files[i] = value;
                        break;
                    }
                }
                // A new file is given sub type 3 here so that the getter finds it afterwards.
                if (fileFound == false && value != null)
                {
                    value.NodeSubType = 3;
                    this.Files.Add(value);
                }
            }
        }
        #endregion


        #region Functions

        /// <summary>
        /// Reads the luminaire name entry for one language ID through the base class helper.
        /// </summary>
        public string GetName(int langID)
        {
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.LuminaireName, langID);
        }

        public void SetName(int langID, string name)
        {
            SetLandenoDefinedLDIString(LanguageDependentInfoTypes.LuminaireName, langID, name);
        }

        public void SetSocket(string socket)
        {
            // A null, empty or whitespace string leaves any existing socket unchanged.
            if (String.IsNullOrWhiteSpace(socket))
                return;

            // The new entry carries type 55 and LandenoDefined 1, so the Socket setter removes
            // every earlier socket and the getter finds this one.
            Socket = new Information(socket) { LandenoDefined = 1, InformationTypeID = 55 };
        }

        public void SetPowerRange(string powerRange)
        {
            if (String.IsNullOrWhiteSpace(powerRange))
                return;

            // Type 56 with LandenoDefined 1 means PowerRange replaces earlier entries and its
            // getter finds this one.
            this.PowerRange = new Information(powerRange) { LandenoDefined = 1, InformationTypeID = 56 };
        }


        #endregion

        /// <summary>
        /// Used only by the height setters, so assigning CHeights = null and then setting a height
        /// starts over from a new object.
        /// </summary>
        private void TestAndCreateCHeightsData()
        {
            if (this.m_CHeights == null)
            {
                this.m_CHeights = new GeometryHeightLEO();
            }
        }

        /// <summary>
        /// Lets each photometric setter work after PhotoData was set to null.
        /// </summary>
        private void TestAndCreatePhotoData()
        {
            if (this.m_PhotoData == null)
            {
                this.m_PhotoData = new PhotometryData();
            }
        }


        #region Properties
        /// <summary>
        /// Can be replaced or set to null. The photometric getters read it directly, so they need
        /// it to be non-null.
        /// </summary>
        public PhotometryData PhotoData
        {
            get { return m_PhotoData; }
            set { m_PhotoData = value; }
        }

        public GeometryHeightLEO CHeights
        {
            get { return m_CHeights; }
            set { m_CHeights = value; }
        }

        public double FluxCorrectionFactor
        {
            // No null check here: after PhotoData is set to null this getter throws until a setter
            // recreates the object.
            get { return m_PhotoData.FluxCorrectionFactor; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.FluxCorrectionFactor = value;
            }
        }

        public int LDTInsertionSide
        {
            get { return m_PhotoData.LDTInsertionSide; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.LDTInsertionSide = value;
            }
        }

        public int LumDistType
        {
            get { return m_PhotoData.LumDistType; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.LumDistType = value;
            }
        }

        public double DimValue
        {
            get
            {
                return m_PhotoData.DimValue;
            }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.DimValue = value;
            }
        }

        public bool Emergency
        {
            get { return m_PhotoData.Emergency; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.Emergency = value;
            }
        }

        public int CIELightEmittingObjTypeID
        {
            get { return m_PhotoData.CIELightEmittingObjTypeID; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.CIELightEmittingObjTypeID = value;
            }
        }

        public double ParasiticPower
        {
            get { return m_PhotoData.ParasiticPower; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.ParasiticPower = value;
            }
        }

        public bool LampCanOverridePhotometry
        {
            get { return m_PhotoData.LampCanOverridePhotometry; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.LampCanOverridePhotometry = value;
            }
        }

        public int LampUpdateFlag
        {
            get { return m_PhotoData.LampUpdateFlag; }
            set
            {
                TestAndCreatePhotoData();
                m_PhotoData.LampUpdateFlag = value;
            }
        }

        public List<PhotometryMF> PhotometryMFs
        {
            get { return m_PhotometryMFs; }
            set { m_PhotometryMFs = value; }
        }

        public int LeoID
        {
            // The stored double is cast to int, which truncates toward zero.
            get { return (int)GetLandenoDefinedInfoValue(InfoTypes.LANDENO_INFOTYPE_LEO_ID, 0); }
            set { SetLandenoDefinedInfoValue(InfoTypes.LANDENO_INFOTYPE_LEO_ID, value); }
        }

        public double HeightC0
        {
            get
            {
                // Like the photometric getters, the height getters need CHeights to be non-null;
                // only the setters recreate it.
                return this.m_CHeights.HeightC0;
            }
            set
            {
                TestAndCreateCHeightsData();
                this.m_CHeights.HeightC0 = value;
            }
        }

        public double HeightC90
        {
            get
            {
                return this.m_CHeights.HeightC90;
            }
            set
            {
                TestAndCreateCHeightsData();
                this.m_CHeights.HeightC90 = value;
            }
        }

        public double HeightC180
        {
            get
            {
                return this.m_CHeights.HeightC180;
            }
            set
            {
                TestAndCreateCHeightsData();
                this.m_CHeights.HeightC180 = value;
            }
        }

        public double HeightC270
        {
            get
            {
                return this.m_CHeights.HeightC270;
            }
            set
            {
                TestAndCreateCHeightsData();
                this.m_CHeights.HeightC270 = value;
            }
        }
        #endregion
    }
}
