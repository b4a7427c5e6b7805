using System;

namespace Structure
{
    /// <summary>
    /// One maintenance-factor point: a burning time with its lumen maintenance and survival
    /// factors. Values are stored as given, with no range check.
    /// </summary>
    [Serializable]
    public class LampMF
    {
        /// <summary>
        /// The ID of the object
        /// </summary>
        private int m_ID = -1;
        /// <summary>
        /// LampGeometry.GetLampHash covers these three values but not the ID.
        /// LampDataObj.CreateHash covers only the ID.
        /// </summary>
        private double m_BurningTime;
        private double m_LumenMaintenanceFactor;
        private double m_SurvivalFactor;

        /// <summary>
        /// Default constructor
        /// </summary>
        public LampMF() { }

        /// <summary>
        /// Constructor that sets the ID of the LampMF
        /// </summary>
        /// <param name="id">The ID of the Object</param>
        public LampMF(int id)
        {
            m_ID = id;
        }

        /// <summary>
        /// The argument order is burning time, lumen factor, then survival factor. Since all three
        /// are doubles, swapping the last two still compiles.
        /// </summary>
        public LampMF(int id, double burningTime, double lumenMF, double survivalFactor)
        {
            m_ID = id;
            m_BurningTime = burningTime;
            m_LumenMaintenanceFactor = lumenMF;
            m_SurvivalFactor = survivalFactor;
        }

        /// <summary>
        /// Gets or sets the ID of the LampMF
        /// </summary>
        /// <value>The ID.</value>
        public int ID
        {
            get => m_ID;
            set => m_ID = value;
        }

        public double BurningTime
        {
            get => m_BurningTime;
            set => m_BurningTime = value;
        }

        public double LumenMaintenanceFactor
        {
            get => m_LumenMaintenanceFactor;
            set => m_LumenMaintenanceFactor = value;
        }

        public double SurvivalFactor
        {
            get => m_SurvivalFactor;
            set => m_SurvivalFactor = value;
        }
    }
}
