/*
 * An Item pairs an integer key with a string value and an optional tag; the two-argument
 * constructor leaves Tag null.
 */
namespace Structure
{
    public class Item
    {
        public Item(int key, string value)
        {
            Key = key;
            Value = value;
        }

        public Item(int key, string value, object tag)
        {
            Key = key;
            Value = value;
            Tag = tag;
        }

        public int Key { get; set; }

        public string Value { get; set; }

        public object Tag { get; set; }
    }
}
