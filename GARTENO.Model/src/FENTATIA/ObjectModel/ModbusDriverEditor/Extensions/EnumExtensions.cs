/*
 * Reads the text of a DescriptionAttribute placed on an enum member, finding the member by
 * reflection through its name.
 */
using System;
using System.ComponentModel;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets enum description via string extension
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            // GetName returns null for a value with no named member, such as an undefined cast or
            // combined flags; that case, like a member without the attribute, ends in a null
            // result.
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                var field = type.GetField(name);
                if (field != null)
                {
                    DescriptionAttribute attr =
                           Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }
    }
}
