namespace Landeno.PhotometryExport.Model
{
    /// <summary>
    /// A model for storing a single lamp's system information necessary for generating an extended IES file.
    /// </summary>
    public class EquipmentModel : CloneableBase<EquipmentModel>
    {
        /// <summary>
        /// Gets or sets the number of light sources.
        /// </summary>
        /// <value>
        /// The number of light sources.
        /// </value>
        public int NumberOfLightSources { get; set; }

        /// <summary>
        /// Gets or sets the color temperature.
        /// </summary>
        /// <value>
        /// The color temperature.
        /// </value>
        public string ColorTemperature { get; set; }

        /// <summary>
        /// Gets or sets the color rendering index.
        /// </summary>
        /// <value>
        /// The color rendering index.
        /// </value>
        public int ColorRenderingIndex { get; set; }

        /// <summary>
        /// Gets or sets the lamp flux.
        /// </summary>
        /// <value>
        /// The lamp flux.
        /// </value>
        public double LampFlux { get; set; }

        /// <summary>
        /// Gets or sets the lamp power.
        /// </summary>
        /// <value>
        /// The lamp power.
        /// </value>
        public double LampPower { get; set; }

        /// <summary>
        /// Gets or sets the total system power.
        /// </summary>
        /// <value>
        /// The total system power.
        /// </value>
        public double TotalSystemPower { get; set; }

        /// <summary>
        /// Gets or sets the type of the lamp.
        /// </summary>
        /// <value>
        /// The type of the lamp.
        /// </value>
        public int LampType { get; set; }

        /// <summary>
        /// Gets or sets the name of the lamp.
        /// </summary>
        /// <value>
        /// The name of the lamp.
        /// </value>
        public string LampName { get; set; }

        /// <summary>
        /// Gets or sets the ILCOS designation.
        /// </summary>
        public string IlcosDesignation { get; set; }
        
        /// <inheritdoc />
        public override EquipmentModel Clone() =>
            new EquipmentModel
            {
                NumberOfLightSources = NumberOfLightSources,
                ColorTemperature = ColorTemperature,
                ColorRenderingIndex = ColorRenderingIndex,
                LampFlux = LampFlux,
                LampPower = LampPower,
                TotalSystemPower = TotalSystemPower,
                LampType = LampType,
                LampName = LampName,
                IlcosDesignation = IlcosDesignation
            };
    }
}
