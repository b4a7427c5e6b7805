/*
 * Serializable node type with no members beyond those of BasicFilesObject.
 */
using System;

namespace Structure
{
    [Serializable]
    public class ManufacturerInfo : BasicFilesObject
    {
    }
}
