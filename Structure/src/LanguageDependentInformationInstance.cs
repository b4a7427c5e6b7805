/*
 * Extends LanguageDependentInformation with node type fields, a reflection-based copy from any
 * object, and a ToString that shows the type name and the content.
 */
using StructureEnums;
using System;
using System.Reflection;

namespace Structure
{
    public class LanguageDependentInformationInstance : LanguageDependentInformation
    {
        public int NodeType { get; set; }

        public int NodeSubType { get; set; }

        /// <summary>
        /// Copies each public property of this type, inherited ones included, from the property of
        /// obj with the same name and the same type full name; obj must not be null. Setter
        /// failures are swallowed, so read-only properties are skipped, and a null source Content
        /// leaves Content unchanged because its setter calls Trim.
        /// </summary>
        public void FillFromObject(object obj)
        {
            var type = GetType();
            var type2 = obj.GetType();
            var properties = type.GetProperties();
            var properties2 = type2.GetProperties();
            foreach (var propertyInfo in properties)
            {
                foreach (var propertyInfo2 in properties2)
                {
                    if (!(propertyInfo.Name != propertyInfo2.Name) && !(propertyInfo.PropertyType.FullName != propertyInfo2.PropertyType.FullName))
                    {
                        try
                        {
                            propertyInfo.SetValue(this, propertyInfo2.GetValue(obj, null), null);
                        }
                        catch
                        {
                        }
                        break;
                    }
                }
            }
        }

        public override string ToString()
        {
            string arg;
            // LandenoDefined 0 means user defined. Any other value shows the enum name when the type
            // ID is defined, and "LandenoDefined" otherwise.
            if (LandenoDefined != 0)
            {
                arg = Enum.IsDefined(typeof(LanguageDependentInfoTypes), InformationTypeID) ? ((LanguageDependentInfoTypes)InformationTypeID).ToString() : "LandenoDefined";
            }
            else
            {
                arg = "UserDefined";
            }
            // For example, a user-defined entry with content "Red" prints "UserDefined: Red".
            return string.Format("{0}: {1}", arg, Content);
        }
    }
}
