/*
 * Turns a UldProduct into ULD XML bytes and back. Write builds the tree top-down: Values emits one
 * child per plain property found by reflection, and the helpers add the nested lists and objects.
 * Read walks the same element names and rebuilds the objects, with SetValues and Parse undoing
 * Values and Format. Write and Read must agree on every element name, and Format and Parse on
 * every text form, or a saved value does not come back. Read only adds to the product's
 * collections, so the caller empties it first, as UldProduct.LoadFile does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using M3DToolBox.Impl;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.Filter;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Mountings;
using UnifiedLuminaireDataTools.Impl.Photometry;
using UnifiedLuminaireDataTools.Impl.Picture;

namespace UnifiedLuminaireDataTools.Impl
{
    /// <summary>
    /// The ULD file: an XML document with root UnifiedLuminaireData (attribute Version) holding one
    /// Product. Each object is an element; its plain values (texts, numbers, flags, enums by name,
    /// dates, number lists separated by spaces) are child elements named after the property;
    /// per-language texts are Text elements with a Language attribute; lists are container
    /// elements with one child per item. Numbers are written with the invariant culture.
    /// </summary>
    internal static class UldXml
    {
        /// <summary>
        /// Compared by Read against the root element's name, and searched for as text by
        /// UldProduct.IsFileReadable.
        /// </summary>
        internal const string RootName = "UnifiedLuminaireData";

        #region Write

        internal static byte[] Write(UldProduct product)
        {
            var p = Values("Product", product);
            p.Add(Texts(product.Texts));
            // The key goes through XAttribute's ToString, so a flags value such as WallMounted |
            // Standing is written as "WallMounted, Standing", which Enum.Parse in Read accepts.
            p.Add(new XElement("DefaultMountingParams", product.DefaultMountingParams.Select(x =>
                Values("MountingParams", x.Value, new XAttribute("MountingType", x.Key)))));
            if (product.SavePictures) p.Add(Pictures(product.Pictures));
            p.Add(UserProperties(product.UserProperties));
            if (product.FilterController != null)
            {
                // Each Filter element carries its plain values, texts, pictures and a SpectrumData
                // child. Each Relation carries its plain values followed by one FilterId element
                // per id, in list order.
                p.Add(new XElement("FilterController",
                    new XElement("Filters", product.FilterController.Filters.Select(f => Values("Filter", f,
                        Texts(f.Texts), Pictures(f.Pictures), Values("SpectrumData", f.SpectrumData)))),
                    new XElement("Relations", product.FilterController.Relations.Select(r => Values("Relation", r,
                        r.FilterIds.Select(id => new XElement("FilterId", id)))))));
            }
            // DataItem recurses, so child items nest inside their parent's DataItems element.
            p.Add(new XElement("DataItems", product.DataItems.Select(DataItem)));

            // The root carries Version through its ToString, e.g. "1.0"; Read does not look at it.
            var doc = new XDocument(new XElement(RootName, new XAttribute("Version", product.Version), p));
            using (var stream = new MemoryStream())
            {
                // Writes UTF-8 without a byte order mark, and the writer emits the XML declaration
                // that IsFileReadable searches for.
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                {
                    doc.Save(writer);
                }
                // The writer is disposed by now, so all its buffered output is in the stream when
                // ToArray copies it.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Must match ReadDataItem. Color is stored as an Int32 and read back with Color.Load.
        /// Model3D is left out when null, since XElement ignores null content, and its bytes go as
        /// Base64 in a Data child. A null attribute value is written as an empty string, so it
        /// reads back as empty. Axes are written in list order because Read matches them by
        /// position.
        /// </summary>
        private static XElement DataItem(IUldDataItem d)
        {
            return Values("DataItem", d,
                Texts(d.Texts),
                Values("Size", d.Size), Values("Position", d.Position), Values("Rotation", d.Rotation),
                Values("SizeM3D", d.SizeM3D), Values("PositionM3D", d.PositionM3D), Values("RotationM3D", d.RotationM3D),
                new XElement("Color", d.Color.ToInt32()),
                d.Model3D == null ? null : Values("Model3D", d.Model3D,
                    d.Model3D.Attributes.Select(a => new XElement("Attribute", new XAttribute("Key", a.Key), new XAttribute("Value", a.Value ?? string.Empty))),
                    new XElement("Data", Convert.ToBase64String(d.Model3D.Data))),
                UserProperties(d.UserProperties),
                new XElement("RotateParams", d.RotateParams.AxisParams.Select(a => Values("Axis", a))),
                new XElement("LightEmittingObjs", d.LightEmittingObjs.Select(LightEmittingObj)),
                new XElement("EmergencyLightEmittingObjs", d.EmergencyLightEmittingObjs.Select(LightEmittingObj)),
                new XElement("DataItems", d.DataItems.Select(DataItem)));
        }

        /// <summary>
        /// UsesLeoPhotometry is true only when the lamp refers to the very same photometric object
        /// as its light emitting object, so Read can link the lamp to that shared instance again. A
        /// lamp without a colour is written as 0.
        /// </summary>
        private static XElement LightEmittingObj(IUldLightEmittingObject leo)
        {
            return Values("LightEmittingObj", leo,
                Texts(leo.Texts),
                Values("Size", leo.Size), Values("Position", leo.Position), Values("Rotation", leo.Rotation),
                Values("MaintenanceFactors", leo.MaintenanceFactors),
                new XElement("LampSelectionDatas", leo.LampSelectionDatas.Select(s => Values("LampSelectionData", s))),
                leo.PhotometricObject == null ? null : Values("PhotometricObject", leo.PhotometricObject),
                new XElement("LampDatas", leo.LampDatas.Select(l => Values("LampData", l,
                    new XAttribute("UsesLeoPhotometry", l.PhotometricObject != null && l.PhotometricObject == leo.PhotometricObject),
                    Texts(l.Texts),
                    new XElement("Color", l.Color?.ToInt32() ?? 0),
                    Values("MaintenanceFactors", l.MaintenanceFactors),
                    Values("SpectrumData", l.SpectrumData),
                    Pictures(l.Pictures)))));
        }

        private static XElement Texts<T>(IDictionary<int, T> texts)
        {
            // One Text element per dictionary key, holding that entry's plain values; key 7, for
            // example, gives Language="7".
            return new XElement("Texts", texts.Select(t => Values("Text", t.Value, new XAttribute("Language", t.Key))));
        }

        private static XElement UserProperties(IDictionary<string, IUserProperty> properties)
        {
            return new XElement("UserProperties", properties.Select(p =>
                new XElement("UserProperty", new XAttribute("Name", p.Key), Texts(p.Value).Elements())));
        }

        private static XElement Pictures(IList<IUldPicture> pictures)
        {
            // The picture bytes are the element's Base64 text; a picture without data is written
            // as empty text and reads back as an empty array.
            return new XElement("Pictures", pictures.Select(p => new XElement("Picture",
                new XAttribute("Url", p.Url ?? string.Empty), Convert.ToBase64String(p.PictureData?.Data ?? Array.Empty<byte>()))));
        }

        /// <summary>
        /// An element with one child per plain read-write property of the object.
        /// </summary>
        private static XElement Values(string name, object o, params object[] content)
        {
            // Plain values come first, then the extra content. XElement.Add skips null entries in
            // content, which lets callers pass optional parts as null.
            var e = new XElement(name);
            foreach (var property in PlainProperties(o.GetType()))
            {
                e.Add(new XElement(property.Name, Format(property.GetValue(o))));
            }
            e.Add(content);
            return e;
        }

        private static string Format(object value)
        {
            // Each form is the one Parse reads back. "R" keeps doubles exact (0.1 stays "0.1"),
            // "o" keeps a DateTime with its Kind for RoundtripKind, and arrays are joined with
            // spaces ({1.5, 2} gives "1.5 2"). Ints and enums go through IFormattable with the
            // invariant culture, and bool falls to ToString ("True"). Null gives empty text, which
            // reads back as an empty string or an empty array, not as null.
            switch (value)
            {
                case null: return string.Empty;
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case DateTime t: return t.ToString("o", CultureInfo.InvariantCulture);
                case double[] a: return string.Join(" ", a.Select(x => Format(x)));
                case int[] a: return string.Join(" ", a.Select(x => x.ToString(CultureInfo.InvariantCulture)));
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        #endregion

        #region Read

        /// <summary>
        /// Malformed XML makes XDocument.Load throw, and a wrong root or a missing Product throws
        /// InvalidDataException. An exception after that leaves the product filled up to that
        /// point.
        /// </summary>
        internal static void Read(byte[] data, UldProduct product)
        {
            XDocument doc;
            using (var stream = new MemoryStream(data))
            {
                doc = XDocument.Load(stream);
            }
            if (doc.Root?.Name != RootName)
            {
                throw new InvalidDataException("Not a ULD document");
            }

            var p = doc.Root.Element("Product") ?? throw new InvalidDataException("The ULD document has no product");
            SetValues(p, product);
            ReadTexts(p, product.Texts);
            foreach (var m in Children(p, "DefaultMountingParams"))
            {
                product.DefaultMountingParams.Add((UldMountingTypes)Parse((string)m.Attribute("MountingType"), typeof(UldMountingTypes)),
                    SetValues(m, new MountingParameterContainer()));
            }
            ReadPictures(p, product.Pictures);
            ReadUserProperties(p, product.UserProperties);
            var fc = p.Element("FilterController");
            if (fc != null)
            {
                var controller = new UldFilterController();
                foreach (var f in Children(fc, "Filters"))
                {
                    var filter = SetValues(f, new Filter.Filter());
                    ReadTexts(f, filter.Texts);
                    ReadPictures(f, filter.Pictures);
                    SetValues(f.Element("SpectrumData"), filter.SpectrumData);
                    controller.Filters.Add(filter);
                }
                foreach (var r in Children(fc, "Relations"))
                {
                    var relation = SetValues(r, new FilterRelation());
                    // The explicit int conversion parses each FilterId element's text.
                    foreach (var id in r.Elements("FilterId")) relation.FilterIds.Add((int)id);
                    controller.Relations.Add(relation);
                }
                product.FilterController = controller;
            }
            // Top-level items get a null parent; ReadDataItem passes each item on as the parent of
            // its children.
            foreach (var d in Children(p, "DataItems"))
            {
                product.DataItems.Add(ReadDataItem(d, product, null));
            }
        }

        private static IUldDataItem ReadDataItem(XElement e, IUldProduct product, IUldDataItem parent)
        {
            // The item is created with its product and parent and then added to the parent's
            // DataItems by the caller, so the tree is linked both ways.
            var d = SetValues(e, new UldDataItem(product) { Parent = parent });
            ReadTexts(e, d.Texts);
            SetValues(e.Element("Size"), d.Size);
            SetValues(e.Element("Position"), d.Position);
            SetValues(e.Element("Rotation"), d.Rotation);
            SetValues(e.Element("SizeM3D"), d.SizeM3D);
            SetValues(e.Element("PositionM3D"), d.PositionM3D);
            SetValues(e.Element("RotationM3D"), d.RotationM3D);
            // Color, Model3D's Data and UsesLeoPhotometry are required: the explicit conversions
            // and .Value throw when the element or attribute is missing, unlike plain values,
            // which SetValues skips.
            d.Color.Load((int)e.Element("Color"));
            var model = e.Element("Model3D");
            if (model != null)
            {
                d.Model3D = SetValues(model, new M3dDescr { Data = Convert.FromBase64String(model.Element("Data").Value) });
                foreach (var a in model.Elements("Attribute")) d.Model3D.Attributes[(string)a.Attribute("Key")] = (string)a.Attribute("Value");
            }
            ReadUserProperties(e, d.UserProperties);
            var axes = Children(e, "RotateParams").ToList();
            // Axes are matched by position, and the item's own axis list sets the count. With four
            // saved axes and three on the new item, the fourth is ignored; with fewer saved axes,
            // the rest keep their current values.
            for (var i = 0; i < axes.Count && i < d.RotateParams.AxisParams.Count; i++)
            {
                SetValues(axes[i], d.RotateParams.AxisParams[i]);
            }
            foreach (var l in Children(e, "LightEmittingObjs")) d.LightEmittingObjs.Add(ReadLightEmittingObj(l, d));
            foreach (var l in Children(e, "EmergencyLightEmittingObjs")) d.EmergencyLightEmittingObjs.Add(ReadLightEmittingObj(l, d));
            foreach (var c in Children(e, "DataItems")) d.DataItems.Add(ReadDataItem(c, product, d));
            return d;
        }

        private static IUldLightEmittingObject ReadLightEmittingObj(XElement e, IUldDataItem parent)
        {
            var leo = SetValues(e, new UldLightEmittingObject(false, parent));
            ReadTexts(e, leo.Texts);
            SetValues(e.Element("Size"), leo.Size);
            SetValues(e.Element("Position"), leo.Position);
            SetValues(e.Element("Rotation"), leo.Rotation);
            SetValues(e.Element("MaintenanceFactors"), leo.MaintenanceFactors);
            foreach (var s in Children(e, "LampSelectionDatas")) leo.LampSelectionDatas.Add(SetValues(s, new LampSelectionData()));
            var photometry = e.Element("PhotometricObject");
            leo.PhotometricObject = photometry == null ? null : SetValues(photometry, new UldPhotometricObject());
            foreach (var l in Children(e, "LampDatas"))
            {
                // Each lamp is linked to its light emitting object before its values are set. When
                // UsesLeoPhotometry is true, the lamp then shares the leo's photometric object
                // read above.
                var lamp = SetValues(l, new UldLampData { LightEmittingObj = leo });
                if ((bool)l.Attribute("UsesLeoPhotometry")) lamp.PhotometricObject = leo.PhotometricObject;
                ReadTexts(l, lamp.Texts);
                lamp.Color.Load((int)l.Element("Color"));
                SetValues(l.Element("MaintenanceFactors"), lamp.MaintenanceFactors);
                SetValues(l.Element("SpectrumData"), lamp.SpectrumData);
                ReadPictures(l, lamp.Pictures);
                leo.LampDatas.Add(lamp);
            }
            return leo;
        }

        private static void ReadTexts<T>(XElement e, ITextContainer<T> texts)
        {
            foreach (var t in Children(e, "Texts"))
            {
                // The container's indexer supplies the entry for each language key, and SetValues
                // fills that entry in place.
                SetValues(t, texts[(int)t.Attribute("Language")]);
            }
        }

        private static void ReadUserProperties(XElement e, IDictionary<string, IUserProperty> properties)
        {
            foreach (var u in Children(e, "UserProperties"))
            {
                var property = new UserProperty.UserProperty();
                foreach (var t in u.Elements("Text"))
                {
                    SetValues(t, property[(int)t.Attribute("Language")]);
                }
                properties.Add((string)u.Attribute("Name"), property);
            }
        }

        private static void ReadPictures(XElement e, IList<IUldPicture> pictures)
        {
            foreach (var p in Children(e, "Pictures"))
            {
                // A missing Url attribute gives null.
                pictures.Add(new UldPicture(Convert.FromBase64String(p.Value)) { Url = (string)p.Attribute("Url") });
            }
        }

        private static IEnumerable<XElement> Children(XElement e, string container)
        {
            // A missing container gives an empty sequence, so an absent list reads as empty.
            return e.Element(container)?.Elements() ?? Enumerable.Empty<XElement>();
        }

        /// <summary>
        /// Sets each plain read-write property of the object from the child element of its name.
        /// </summary>
        private static T SetValues<T>(XElement e, T o)
        {
            // A null element leaves the object as it is, and a property without its child element
            // keeps its current value, such as a constructor default. Returning o lets callers
            // create, fill and use an object in one expression.
            if (e == null) return o;
            foreach (var property in PlainProperties(o.GetType()))
            {
                var value = e.Element(property.Name);
                if (value != null)
                {
                    property.SetValue(o, Parse(value.Value, property.PropertyType));
                }
            }
            return o;
        }

        private static object Parse(string text, Type type)
        {
            var c = CultureInfo.InvariantCulture;
            // Only the types PlainProperties admits reach here, so anything not matched above is
            // double[] or int[]. For example, "1.5 2" gives {1.5, 2.0}. Empty text gives an empty
            // array, but it throws for a number or a bool.
            if (type == typeof(string)) return text;
            if (type == typeof(double)) return double.Parse(text, c);
            if (type == typeof(int)) return int.Parse(text, c);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(DateTime)) return DateTime.Parse(text, c, DateTimeStyles.RoundtripKind);
            if (type.IsEnum) return Enum.Parse(type, text);
            var parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (type == typeof(double[])) return parts.Select(x => double.Parse(x, c)).ToArray();
            return parts.Select(x => int.Parse(x, c)).ToArray();
        }

        private static IEnumerable<PropertyInfo> PlainProperties(Type type)
        {
            // Only public instance properties with a getter, a public setter, no index parameters
            // and one of the listed types count. Anything else, such as collections and nested
            // objects, must be written and read by hand above, or it is not saved. SetValues looks
            // children up by name, so the order GetProperties returns does not matter.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p =>
                p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 &&
                (p.PropertyType == typeof(string) || p.PropertyType == typeof(double) || p.PropertyType == typeof(int) ||
                 p.PropertyType == typeof(bool) || p.PropertyType == typeof(DateTime) || p.PropertyType.IsEnum ||
                 p.PropertyType == typeof(double[]) || p.PropertyType == typeof(int[])));
        }

        #endregion
    }
}
