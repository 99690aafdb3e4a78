/*
 * Reads and writes values in a JSON settings file by path.
 */
using ManagementServer.Service.BLL.Extensions;
using System.IO;
using Newtonsoft.Json.Linq;

namespace ManagementServer.Service.BLL.Helpers
{
    public class AppSettingsJsonHelper
    {
        private readonly string appSettingsJsonFilePath;

        public AppSettingsJsonHelper(string appSettingsJsonFilePath)
        {
            this.appSettingsJsonFilePath = appSettingsJsonFilePath;
        }

        /// <summary>
        /// The file is read and parsed again on every call, so it sees external edits. A path that
        /// is absent returns default(T).
        /// </summary>
        public T Get<T>(string jsonPath)
        {
            var property = JObject.Parse(File.ReadAllText(appSettingsJsonFilePath)).SelectToken(jsonPath);
            return property == null ? default(T) : property.Value<T>();
        }

        /// <summary>
        /// Reads, edits and rewrites the whole file as indented JSON, with the nested path created
        /// through ReplaceNested.
        /// </summary>
        public void AddOrUpdateAppSetting<T>(string jsonPath, T value)
        {
            var pathToJsonFile = appSettingsJsonFilePath;

            var jsonString = File.ReadAllText(pathToJsonFile);
            var jsonModel = JObject.Parse(jsonString);
            // A null value is stored as a JSON null.
            var jValue = value == null ? JValue.CreateNull() : JToken.FromObject(value);

            jsonModel.ReplaceNested(jsonPath, jValue);

            var output = jsonModel.ToString(Newtonsoft.Json.Formatting.Indented);

            File.WriteAllText(pathToJsonFile, output);
        }
    }
}
