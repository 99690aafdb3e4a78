/*
 * Returns country names keyed by country code, localized to the current UI culture through the
 * TimeZoneNames library.
 */
using System.Collections.Generic;
using System.Globalization;
using TimeZoneNames;

namespace ManagementServer.Web.Repositories
{
    public class CountriesRepository
    {
        public IDictionary<string, string> GetCountries()
        {
            var languageCode = CultureInfo.CurrentUICulture.Name;
            return TZNames.GetCountryNames(languageCode);
        }
    }
}
