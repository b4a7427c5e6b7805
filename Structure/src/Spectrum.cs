using System;

namespace Structure
{
    /// <summary>
    /// A spectrum (table Spectrum): id, label, content in text form and type.
    /// </summary>
    [Serializable]
    public class Spectrum
    {
        public Spectrum(int id, string label, string content)
        {
            ID = id;
            Label = label;
            Content = content;
        }

        public Spectrum(int id, string label, string content, int type)
            : this(id, label, content)
        {
            Type = type;
        }

        public int ID { get; set; }

        public string Label { get; set; }

        public string Content { get; set; }

        public int Type { get; set; }

        /// <summary>
        /// MD5 hash of the id, label, content and type.
        /// </summary>
        public string CreateHash()
        {
            return Landeno.Security.Cryptography.MD5Hash.ComputeHash(ID + Label + Content + Type);
        }
    }
}
