using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// Builds the ULD data items of an article and holds the switch for writing user defined properties.
    /// </summary>
    public static class ULDEngine
    {
        /// <summary>
        /// When true, DBA fills the user defined properties of the articles it reads.
        /// </summary>
        public static bool WriteUserDefinedProperties { get; set; }

        /// <summary>
        /// One data item per geometry that holds light emitting surfaces (the article's own surfaces
        /// have no Geo), ordered by the geometry's sort number. Each surface becomes a LEO whose lamp
        /// data are the equipments below it with their lamps; the first is the LEO's lamp data, the
        /// others its optionals.
        /// </summary>
        public static IEnumerable<DataItem> GetDataItems(Article article)
        {
            var geometries = GeometryCombi.Flatten(article.Geometries, article.GeometryCombis, article.GeometryCombiOptionals, article.GeometryOptionals).ToList();
            var dataItems = geometries.OfType<PhotometricGeometry>()
                .GroupBy(surface => surface.Parent)
                .Select(group => new DataItem
                {
                    Geo = group.Key,
                    LEOList = group.Select(surface => CreateLeo(surface, geometries)).ToList()
                })
                .ToList();
            dataItems.Sort();
            return dataItems;
        }

        private static LEO CreateLeo(PhotometricGeometry surface, List<Geometry> geometries)
        {
            var lampDatas = geometries.OfType<Equipment>()
                .Where(equipment => equipment.Parent == surface)
                .SelectMany(equipment => geometries.OfType<LampGeometry>()
                    .Where(lamp => lamp.Parent == equipment)
                    .Select(lamp => new LampData { Equip = equipment, Lamp = lamp, Module = equipment.Parent as Module }))
                .ToList();
            return new LEO
            {
                LightEmittingSurface = surface,
                LampData = lampDatas.FirstOrDefault(),
                LampDataOptionals = lampDatas.Skip(1).ToList()
            };
        }
    }
}
