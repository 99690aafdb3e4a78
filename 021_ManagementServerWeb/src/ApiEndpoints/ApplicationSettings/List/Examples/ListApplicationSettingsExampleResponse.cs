using System.Collections.Generic;
using System.Linq;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.ApplicationSettings.List.Examples
{
    /// <summary>
    /// The sample response for the <see cref="ODataValue{TValue}"/> of <see cref="ApplicationSetting"/>.
    /// </summary>
    public class ListApplicationSettingsExampleResponse : OpenApiExampleProvider<ListApplicationSettingsExampleResponse.ODataValueWithApplicationSettingsContext>
    {
        /// <summary>
        /// Creates an instance of the example. URL is inferenced from <see cref="IHttpContextAccessor"/>.
        /// </summary>
        public ListApplicationSettingsExampleResponse(IHttpContextAccessor httpContextAccessor,
            SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            :
                base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <inheritdoc />
        public override ODataValueWithApplicationSettingsContext GetExample()
        {
            // The example wraps the list with an OData context so the documented shape matches a
            // real collection response, including the "@odata.context" field.
            return new(ApplicationBaseUrl)
            {
                Value = new List<ApplicationSetting>
                {
                    new()
                    {
                        SettingId = 1,
                        SettingName = "setting name 1",
                        SettingValue = "setting value 1"
                    },
                    new()
                    {
                        SettingId = 2,
                        SettingName = "setting name 2",
                        SettingValue = "setting value 2"
                    },
                }.AsQueryable()
            };
        }

        /// <summary>
        /// Sample response for the <see cref="ODataValue{TValue}"/> of <see cref="ApplicationSetting"/>.
        /// </summary>
        public class ODataValueWithApplicationSettingsContext : ODataValue<IQueryable<ApplicationSetting>>
        {
            /// <summary>
            /// Creates an instance of the example.
            /// </summary>
            public ODataValueWithApplicationSettingsContext(string applicationBaseUrl)
            {
                ODataContext = $"{applicationBaseUrl}/api/$metadata#{nameof(ApplicationSettings)}";
            }

            /// <summary>
            /// Example is serialized with context 
            /// </summary>
            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }
    }
}
