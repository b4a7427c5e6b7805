/*
 * LampDataObj is a serializable set of lamp photometric, electrical and dimension values, such as
 * power, flux, voltage, ballast and size, exposed through plain get/set properties with no
 * validation. Clone makes a deep copy by running the object through a BinaryFormatter round trip
 * in memory, so every object it references must be serializable. CreateHash condenses the ID, a
 * subset of the fields and the IDs of the maintenance factors into an MD5-based string that
 * changes when any of those values changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Structure
{
    [Serializable]
    public class LampDataObj : BasicObject, ICloneable
    {
        private double m_Power;
        private double m_Flux;
        private int m_ColorIndex;
        /// <summary>
        /// CorrectionFactor and LifeTime start at 1, while the other numeric fields start at 0.
        /// </summary>
        private double m_CorrectionFactor = 1;
        private double m_LifeTime = 1;
        private int m_CIELampType;
        private double m_EmergencyBallastLumenFactor;
        /// <summary>
        /// readonly fixes only the list reference, not its content; CreateHash folds in the ID of
        /// each entry.
        /// </summary>
        private readonly List<LampMF> m_MaintenanceFactors = new List<LampMF>();
        private string m_Manufacturer;
        private string m_ILCOS;
        private double m_Voltage;
        private bool _isAbsolutePhotometry;
        private double m_Efficacy;
        private int m_IntegratedBallast;
        private string m_Zvei;
        private string m_UtilityFrequency;
        private int m_RequiredBallast;
        private double m_BeamAngle;
        private string m_ColorTemperature;
        private bool m_IsHidden;
        private int m_Shape;
        private double m_Length;
        private double m_Width;
        private double m_Height;
        /// <summary>
        /// SocketType and ControlGearType start as empty strings; the other string fields start as
        /// null.
        /// </summary>
        private string m_SocketType = string.Empty;
        private string m_EnergyLabel;
        private string m_ControlGearType = string.Empty;
        private int m_CurrentType;
        private int _maintenanceType;

        /// <summary>
        /// Serialize writes the whole object graph, including the maintenance factor list, and
        /// Deserialize builds new instances from it, so the clone shares no mutable list or object
        /// with this one.
        /// </summary>
        public object Clone()
        {
            object retObject;
            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, this);
                // Rewinding is required: after Serialize the position is at the end of the stream,
                // and Deserialize would find no data there.
                memoryStream.Position = 0L;
                retObject = binaryFormatter.Deserialize(memoryStream);
                memoryStream.Close();
            }
            return retObject;
        }

        public string CreateHash()
        {
            // Values are concatenated in this order with no separator, so ID 5, power 40 and flux
            // 3500 start the string as "5403500". Doubles are formatted with the current culture,
            // so 0.8 may become "0,8". Voltage, SocketType and ILCOS are not included, so changing
            // them does not change this hash.
            var toHash = m_ID + m_Power.ToString() + m_Flux + m_ColorIndex + m_CorrectionFactor + m_LifeTime + m_CIELampType + m_EmergencyBallastLumenFactor + m_Manufacturer;
            foreach (var lampMF in m_MaintenanceFactors)
            {
                // Only each maintenance factor's ID is appended, so editing its burning time or
                // factors leaves this hash unchanged.
                toHash += lampMF.ID;
            }
            // The assembled string is passed to MD5Hash.ComputeHash, and that result is returned.
            return Landeno.Security.Cryptography.MD5Hash.ComputeHash(toHash);
        }

        public string ControlGearType
        {
            get => m_ControlGearType;
            set => m_ControlGearType = value;
        }

        public int MaintenanceType 
        {
            get => _maintenanceType;
            set => _maintenanceType = value;
        }

        public double Voltage
        {
            get => m_Voltage;
            set => m_Voltage = value;
        }

        public string SocketType
        {
            get => m_SocketType;
            set => m_SocketType = value;
        }

        public double Power
        {
            get => m_Power;
            set => m_Power = value;
        }

        public double Flux
        {
            get => m_Flux;
            set => m_Flux = value;
        }

        public int ColorIndex
        {
            get => m_ColorIndex;
            set => m_ColorIndex = value;
        }

        public double CorrectionFactor
        {
            get => m_CorrectionFactor;
            set => m_CorrectionFactor = value;
        }

        public double LifeTime
        {
            get => m_LifeTime;
            set => m_LifeTime = value;
        }

        public int CIELampType
        {
            get => m_CIELampType;
            set => m_CIELampType = value;
        }

        public double EmergencyBallastLumenFactor
        {
            get => m_EmergencyBallastLumenFactor;
            set => m_EmergencyBallastLumenFactor = value;
        }

        public string Manufacturer
        {
            get => m_Manufacturer;
            set => m_Manufacturer = value;
        }

        public string ILCOS
        {
            get => m_ILCOS;
            set => m_ILCOS = value;
        }

        public bool IsAbsolutePhotometry
        {
            get => _isAbsolutePhotometry;
            set => _isAbsolutePhotometry = value;
        }

        public double Efficacy
        {
            get => m_Efficacy;
            set => m_Efficacy = value;
        }

        public int IntegratedBallast
        {
            get => m_IntegratedBallast;
            set => m_IntegratedBallast = value;
        }

        public string Zvei
        {
            get => m_Zvei;
            set => m_Zvei = value;
        }

        public string UtilityFrequency
        {
            get => m_UtilityFrequency;
            set => m_UtilityFrequency = value;
        }

        public int RequiredBallast
        {
            get => m_RequiredBallast;
            set => m_RequiredBallast = value;
        }

        public double BeamAngle
        {
            get => m_BeamAngle;
            set => m_BeamAngle = value;
        }

        public string ColorTemperature
        {
            get => m_ColorTemperature;
            set => m_ColorTemperature = value;
        }

        public bool IsHidden
        {
            get => m_IsHidden;
            set => m_IsHidden = value;
        }

        public int Shape
        {
            get => m_Shape;
            set => m_Shape = value;
        }

        public double Length
        {
            get => m_Length;
            set => m_Length = value;
        }

        public double Width
        {
            get => m_Width;
            set => m_Width = value;
        }

        public double Height
        {
            get => m_Height;
            set => m_Height = value;
        }

        public string EnergyLabel
        {
            get => m_EnergyLabel;
            set => m_EnergyLabel = value;
        }

        public int CurrentType
        {
            get => m_CurrentType;
            set => m_CurrentType = value;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public LampDataObj() { }

        /// <summary>
        /// Constructor that sets the ID
        /// </summary>
        /// <param name="id">Lamp ID</param>
        public LampDataObj(int id)
        {
            // m_ID is the inherited field that CreateHash reads first.
            m_ID = id;
        }
    }
}
