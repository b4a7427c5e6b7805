/*
 * Holds a geometry combination as lists of geometries, nested combis and optional groups, with
 * rotations about the three axes. Flatten walks such a tree depth first and lazily yields every
 * geometry in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// A combination of geometries with its own rotations; it nests combis and optionals.
    /// </summary>
    [Serializable]
    public class GeometryCombi : BasicFilesObject
    {
        public List<Geometry> Geometries { get; set; } = new List<Geometry>();

        public List<GeometryCombi> GeometryCombis { get; set; } = new List<GeometryCombi>();

        public List<GeometryCombiOptional> GeometryCombiOptionals { get; set; } = new List<GeometryCombiOptional>();

        public List<GeometryOptional> GeometryOptionals { get; set; } = new List<GeometryOptional>();

        public GeometryModification ModX { get; set; }

        public GeometryModification ModY { get; set; }

        public GeometryModification ModZ { get; set; }

        /// <summary>
        /// Every geometry below the given lists, the geometries of module channels included.
        /// </summary>
        internal static IEnumerable<Geometry> Flatten(IEnumerable<Geometry> geometries, IEnumerable<GeometryCombi> combis,
            IEnumerable<GeometryCombiOptional> combiOptionals, IEnumerable<GeometryOptional> optionals)
        {
            // A null list counts as empty. The order is: the direct geometries, then those of the
            // optionals, then the combis of the combi optionals followed by the direct combis,
            // each flattened recursively.
            var all = (geometries ?? Enumerable.Empty<Geometry>())
                .Concat((optionals ?? Enumerable.Empty<GeometryOptional>()).SelectMany(optional => optional.Geometries))
                .Concat((combiOptionals ?? Enumerable.Empty<GeometryCombiOptional>()).SelectMany(optional => optional.GeometryCombis)
                    .Concat(combis ?? Enumerable.Empty<GeometryCombi>())
                    .SelectMany(combi => Flatten(combi.Geometries, combi.GeometryCombis, combi.GeometryCombiOptionals, combi.GeometryOptionals)));
            foreach (var geometry in all)
            {
                yield return geometry;
                // Right after a module, its own geometries and its channels' geometries are
                // flattened and yielded, so nested modules expand too. For example, [A, M], where
                // M has geometries [B] and channel geometries [C], yields A, M, B, C.
                if (geometry is Module module)
                {
                    foreach (var inner in Flatten(module.Geometries.Concat(module.Channels.SelectMany(channel => channel.Geometries)), null, null, null))
                    {
                        yield return inner;
                    }
                }
            }
        }
    }
}
