using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometryExport.Model.Extensions;
using Landeno.PhotometryExport.Model.Enumerations;

namespace Landeno.PhotometryExport.Model
{
    /// <summary>
    /// Parent encapsulating model of necessary information required to generate a proper LDT (or IES) (LVD) file.
    /// </summary>
    /// <seealso cref="CloneableBase{PhotometryFileModel}" />
    public class PhotometryFileModel : CloneableBase<PhotometryFileModel>
    {
        /// <summary>
        /// Object initializers run after this constructor. Clone and any caller that sets
        /// OverwriteDateAndOperator in an initializer therefore replace the default assigned here,
        /// so a clone keeps the source's value rather than reverting to true.
        /// </summary>
        public PhotometryFileModel()
        {
            // Defaults to true, so a new model overwrites the date and operator text fields unless
            // a caller sets false; without this line the bool would start false. EquipmentModels
            // also starts as an empty list rather than null, while PhotometryData, FilePath and
            // the other string properties start null.
            OverwriteDateAndOperator = true;
        }

        /// <summary>
        /// Gets or sets the photometry data.
        /// </summary>
        /// <value>
        /// The photometry data.
        /// </value>
        public byte[] PhotometryData { get; set; }

        /// <summary>
        /// Gets or sets the equipment models.
        /// </summary>
        /// <value>
        /// The equipment models.
        /// </value>
        public List<EquipmentModel> EquipmentModels { get; set; } = new List<EquipmentModel>();

        /// <summary>
        /// Gets or sets the g0 rotation.
        /// </summary>
        /// <value>
        /// The g0 rotation.
        /// </value>
        public double G0Rotation { get; set; }

        /// <summary>
        /// Gets or sets the length of the leo.
        /// </summary>
        /// <value>
        /// The length of the leo.
        /// </value>
        public double LeoLength { get; set; }

        /// <summary>
        /// Gets or sets the width of the leo.
        /// </summary>
        /// <value>
        /// The width of the leo.
        /// </value>
        public double LeoWidth { get; set; }

        /// <summary>
        /// Gets or sets the length of the case.
        /// </summary>
        /// <value>
        /// The length of the case.
        /// </value>
        public double CaseLength { get; set; }

        /// <summary>
        /// Gets or sets the width of the case.
        /// </summary>
        /// <value>
        /// The width of the case.
        /// </value>
        public double CaseWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the case.
        /// </summary>
        /// <value>
        /// The height of the case.
        /// </value>
        public double CaseHeight { get; set; }

        /// <summary>
        /// Gets or sets the case shape.
        /// </summary>
        /// <value>
        /// The case shape.
        /// </value>
        public Shape3D CaseShape { get; set; }

        /// <summary>
        /// Gets or sets the leo shape.
        /// </summary>
        /// <value>
        /// The leo shape.
        /// </value>
        public Shape2D LeoShape { get; set; }

        /// <summary>
        /// Gets or sets the height C0.
        /// </summary>
        /// <value>
        /// The height C0.
        /// </value>
        public double HeightC0 { get; set; }

        /// <summary>
        /// Gets or sets the height C90.
        /// </summary>
        /// <value>
        /// The height c90.
        /// </value>
        public double HeightC90 { get; set; }

        /// <summary>
        /// Gets or sets the height C180.
        /// </summary>
        /// <value>
        /// The height c180.
        /// </value>
        public double HeightC180 { get; set; }

        /// <summary>
        /// Gets or sets the height C270.
        /// </summary>
        /// <value>
        /// The height c270.
        /// </value>
        public double HeightC270 { get; set; }

        /// <summary>
        /// Gets or sets the export file type(s).
        /// </summary>
        /// <value>
        /// The export file types.
        /// </value>
        public FileType ExportFileTypes { get; set; }

        /// <summary>
        /// Gets or sets the file export path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the article number.
        /// </summary>
        /// <value>
        /// The article number.
        /// </value>
        public string ArticleNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the article.
        /// </summary>
        /// <value>
        /// The name of the article.
        /// </value>
        public string ArticleName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the date and operator text fields should be overwritten.
        /// </summary>
        /// <value>
        /// A value indicating whether or not the date and operator text fields should be overwritten.
        /// </value>
        public bool OverwriteDateAndOperator { get; set; }

        /// <inheritdoc />
        public override PhotometryFileModel Clone() =>
            new PhotometryFileModel
            {
                PhotometryData = (byte[])PhotometryData?.Clone(),
                EquipmentModels = EquipmentModels?.Clone().ToList(),
                G0Rotation = G0Rotation,
                LeoLength = LeoLength,
                LeoWidth = LeoWidth,
                CaseLength = CaseLength,
                CaseWidth = CaseWidth,
                CaseHeight = CaseHeight,
                CaseShape = CaseShape,
                LeoShape = LeoShape,
                HeightC0 = HeightC0,
                HeightC90 = HeightC90,
                HeightC180 = HeightC180,
                HeightC270 = HeightC270,
                ExportFileTypes = ExportFileTypes,
                FilePath = FilePath,
                Manufacturer = Manufacturer,
                ArticleNumber = ArticleNumber,
                ArticleName = ArticleName,
                OverwriteDateAndOperator = OverwriteDateAndOperator
            };
    }
}
