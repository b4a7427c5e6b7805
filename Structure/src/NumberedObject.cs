/*
 * Pairs any object with an integer sort number, both public fields.
 */
using System;

namespace Structure
{
    [Serializable()]
    public class NumberedObject
    {
        public object Content;
        public int SortNo;
    }
}
