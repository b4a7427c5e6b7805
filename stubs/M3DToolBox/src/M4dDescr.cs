// Stand-in for the native 3D toolbox's M4D container (several M3D models in one file). The native codec can't be
// had, so the container is a small XML file holding each model's name, file name, attributes and bytes as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace M3DToolBox.Impl
{
    public class M4dDescr
    {
        public IList<M3dDescr> DataItems { get; } = new List<M3dDescr>();

        public void CreateNewM4D()
        {
            DataItems.Clear();
        }

        public void LoadFile(string fileName)
        {
            LoadFile(File.ReadAllBytes(fileName));
        }

        public void LoadFile(byte[] data)
        {
            XDocument doc;
            using (var stream = new MemoryStream(data))
            {
                doc = XDocument.Load(stream);
            }
            DataItems.Clear();
            foreach (var m in doc.Root.Elements("Model"))
            {
                var model = new M3dDescr
                {
                    Name = (string)m.Attribute("Name"),
                    FileName = (string)m.Attribute("FileName"),
                    Data = Convert.FromBase64String((string)m.Element("Data") ?? string.Empty)
                };
                foreach (var a in m.Elements("Attribute"))
                {
                    model.Attributes[(string)a.Attribute("Key")] = (string)a.Attribute("Value");
                }
                DataItems.Add(model);
            }
        }

        public void SaveFile(string fileName)
        {
            var root = new XElement("M4D", DataItems.Select(m => new XElement("Model",
                m.Name == null ? null : new XAttribute("Name", m.Name),
                m.FileName == null ? null : new XAttribute("FileName", m.FileName),
                m.Attributes.Select(a => new XElement("Attribute", new XAttribute("Key", a.Key), new XAttribute("Value", a.Value ?? string.Empty))),
                new XElement("Data", Convert.ToBase64String(m.Data)))));
            new XDocument(root).Save(fileName);
        }
    }
}
