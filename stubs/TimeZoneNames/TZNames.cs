// Stands in for TimeZoneNames.TZNames (GetCountryNames, GetTimeZonesForCountry): countries from the tz database's
// iso3166.tab, each country's zones from zone.tab, zone names from TimeZoneInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TimeZoneNames
{
    public static class TZNames
    {
        private static readonly string ZoneInfoDirectory = Environment.GetEnvironmentVariable("TZDIR") ?? "/usr/share/zoneinfo";

        /// <summary>Country code to country name, ordered by name.</summary>
        public static IDictionary<string, string> GetCountryNames(string languageCode)
        {
            // Names always come in English from iso3166.tab; languageCode only picks the sort
            // culture. The library instead returns names in the requested language.
            return ReadTable("iso3166.tab")
                .Select(x => new { Code = x[0], Name = x[1] })
                .OrderBy(x => x.Name, StringComparer.Create(CultureFor(languageCode), true))
                .ToDictionary(x => x.Code, x => x.Name);
        }

        /// <summary>Time zone id to display name for every zone the tz database lists for the country.</summary>
        public static IDictionary<string, string> GetTimeZonesForCountry(string countryCode, string languageCode)
        {
            // languageCode is ignored and names are TimeZoneInfo standard names read through
            // system tables, where a missing file throws. The library ships its own localized
            // data.
            return ZonesOf(countryCode).ToDictionary(x => x.Id, x => x.StandardName);
        }

        /// <summary>As above, keeping one zone for each set of zones that keep the same time from the threshold on.</summary>
        public static IDictionary<string, string> GetTimeZonesForCountry(string countryCode, string languageCode, DateTimeOffset threshold)
        {
            return ZonesOf(countryCode)
                .GroupBy(x => Signature(x, threshold))
                .Select(x => x.First())
                .ToDictionary(x => x.Id, x => x.StandardName);
        }

        private static IEnumerable<TimeZoneInfo> ZonesOf(string countryCode)
        {
            foreach (var row in ReadTable("zone.tab").Where(x => string.Equals(x[0], countryCode, StringComparison.OrdinalIgnoreCase)))
            {
                TimeZoneInfo zone = null;
                try
                {
                    zone = TimeZoneInfo.FindSystemTimeZoneById(row[2]);
                }
                catch (TimeZoneNotFoundException)
                {
                }

                if (zone != null)
                {
                    yield return zone;
                }
            }
        }

        private static string Signature(TimeZoneInfo zone, DateTimeOffset threshold)
        {
            var rules = zone.GetAdjustmentRules()
                .Where(x => x.DateEnd >= threshold.UtcDateTime)
                .Select(x => $"{x.DaylightDelta}/{x.DaylightTransitionStart.Month}.{x.DaylightTransitionStart.Week}.{x.DaylightTransitionStart.DayOfWeek}.{x.DaylightTransitionStart.TimeOfDay.TimeOfDay}" +
                             $"/{x.DaylightTransitionEnd.Month}.{x.DaylightTransitionEnd.Week}.{x.DaylightTransitionEnd.DayOfWeek}.{x.DaylightTransitionEnd.TimeOfDay.TimeOfDay}");
            return zone.GetUtcOffset(threshold) + "|" + string.Join(";", rules.Distinct());
        }

        private static IEnumerable<string[]> ReadTable(string name)
        {
            return File.ReadLines(Path.Combine(ZoneInfoDirectory, name))
                .Where(x => x.Length > 0 && x[0] != '#')
                .Select(x => x.Split('\t'));
        }

        private static System.Globalization.CultureInfo CultureFor(string languageCode)
        {
            try
            {
                return System.Globalization.CultureInfo.GetCultureInfo(languageCode ?? string.Empty);
            }
            catch (System.Globalization.CultureNotFoundException)
            {
                return System.Globalization.CultureInfo.InvariantCulture;
            }
        }
    }
}
