using StructureEnums;
using System;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// An accessory's modification of a luminaire: it gives the node it refers to (the article, a
    /// light emitting surface, an equipment or a lamp) its own photometry file.
    /// </summary>
    [Serializable]
    public class Modification : BasicFilesObject
    {
        public int ReferenceNodeId { get; set; } = -1;

        /// <summary>
        /// Sets the modification's LDC file as the photometry of the geometries of the article with the
        /// referenced id. Without an LDC file the article stays as it is.
        /// </summary>
        public void ModifyArticle(Article article)
        {
            var ldc = Files.FirstOrDefault(file => file?.NodeSubType == (int)NodeSubTypes.LdcFileObject);
            if (ldc == null)
            {
                return;
            }

            var referenced = GeometryCombi.Flatten(article.Geometries, article.GeometryCombis, article.GeometryCombiOptionals, article.GeometryOptionals)
                .Where(geometry => geometry.ID == ReferenceNodeId);
            foreach (var geometry in referenced)
            {
                switch (geometry)
                {
                    case PhotometricGeometry surface:
                        surface.Files.RemoveAll(file => file?.NodeSubType == (int)NodeSubTypes.LdcFileObject);
                        surface.Files.Add(ldc);
                        break;
                    case Equipment equipment:
                        equipment.PhotometryFile = ldc;
                        break;
                    case LampGeometry lamp:
                        lamp.PhotometryFile = ldc;
                        break;
                }
            }
        }
    }
}
