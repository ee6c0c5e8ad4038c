using System;
using System.ComponentModel;

namespace DormeVik.Model
{
    public static class EnumConverter
    {
        /// <summary>
        /// The text of the value's Description attribute, or the member name when it has none.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            if (field != null)
            {
                var attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0)
                    return attributes[0].Description;
            }
            return value.ToString();
        }
    }
}
