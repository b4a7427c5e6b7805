/*
 * Gives template nodes their own serializable BasicFilesObject type, with no members added.
 */
using System;

namespace Structure
{
    [Serializable]
    public class Template : BasicFilesObject
    {
    }
}
