/*
 * Writes DateTime fields as MM/dd/yyyy text in the invariant culture, so month and day are always
 * two zero-padded digits; reading still uses the base DateTimeConverter.
 */
using System;
using System.Globalization;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace DormeVik.Connectors.Hosted.Models
{
    public class DateTimeTypeConverter : DateTimeConverter
    {
        public override string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            return ToHostedRosterDateString((DateTime)value);
        }

        public string ToHostedRosterDateString(DateTime input)
        {
            return input.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }
    }
}
