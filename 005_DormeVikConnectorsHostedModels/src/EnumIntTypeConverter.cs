/*
 * Writes enum fields as their integer values and reads them back from either numbers or member
 * names.
 */
using System;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace DormeVik.Connectors.Hosted.Models
{
    public class EnumIntTypeConverter<T> : EnumConverter where T : struct
    {
        public EnumIntTypeConverter() : base(typeof(T))
        { }

        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            int intValue;
            if (Int32.TryParse(text, out intValue))
            {
                // Any integer is accepted here, including one with no matching member; for
                // example, "7" becomes (T)7.
                return (T)(object)intValue;
            }

            return base.ConvertFromString(text, row, memberMapData);
        }

        public override string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            T typedValue;
            // value.ToString() gives the member name, which is parsed back to T, so a member whose
            // value is 2 is written as "2".
            if (Enum.TryParse<T>(value.ToString(), out typedValue))
            {
                return Convert.ToInt32(typedValue).ToString();
            }

            return base.ConvertToString(value, row, memberMapData);
        }
    }
}
