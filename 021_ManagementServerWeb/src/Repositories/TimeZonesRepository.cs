/*
 * Lists time zones as id-to-display-name pairs localized to the current UI culture, either for one
 * country or for all countries. A threshold, when given, is passed to the library to limit which
 * zones it returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TimeZoneNames;

namespace ManagementServer.Web.Repositories
{
    public class TimeZonesRepository
    {
        public IDictionary<string, string> GetTimeZones(string country, DateTimeOffset? threshold)
        {
            var languageCode = CultureInfo.CurrentUICulture.Name;
            if (country != null)
            {
                return GetTimeZonesForCountry(country, threshold, languageCode);
            }

            // For all countries, each zone shared by several countries appears only once. Its
            // label takes the form "<country code> - <zone name>", using the first country in
            // enumeration order.
            return
                TimeZoneNames.TZNames.GetCountryNames(languageCode)
                    .SelectMany(x =>
                        GetTimeZonesForCountry(x.Key, threshold, languageCode)
                            .Select(y => new
                                         {
                                             Country = x.Key,
                                             CountryName = x.Value,
                                             TimeZoneId = y.Key,
                                             TimeZoneName = y.Value
                                         })
                    ).GroupBy(x => x.TimeZoneId)
                    .ToDictionary(x => x.Key, x => $"{x.First().Country} - {x.First().TimeZoneName}");
        }

        private static IDictionary<string, string> GetTimeZonesForCountry(string country, DateTimeOffset? threshold, string languageCode)
        {
            // Chooses the library overload with or without the threshold argument.
            return threshold == null ? TZNames.GetTimeZonesForCountry(country, languageCode) : TZNames.GetTimeZonesForCountry(country, languageCode, threshold.Value);
        }
    }
}
