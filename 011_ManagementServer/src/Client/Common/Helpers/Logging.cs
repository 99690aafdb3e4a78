/*
 * Builds an Enterprise Library logging configuration in memory and installs it as the current
 * container. The fluent builder sets up one "General" category as the default and sends it to an
 * isolated storage trace listener. The configuration is then copied into a dictionary source, so
 * no configuration file is read.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace ManagementServer.Client.Common.Helpers
{
    public class Logging
    {
        public static void Configure()
        {
            // Configure the logging block to use the isolated storage trace listener
            var builder = new ConfigurationSourceBuilder();
            // Every entry logged under the default category goes to isolated storage, which is
            // capped at 256 KB.
            builder.ConfigureLogging()
                   .WithOptions
                   .LogToCategoryNamed("General")
                   .WithOptions
                   .SetAsDefaultCategory()
                   .SendTo
                   .IsolatedStorage("Isolated Storage Trace Listener")
                   .SetMaxSizeInKilobytes(256)
                   .WithRepositoryName("Enterprise Library Logging");

            var configSource = new DictionaryConfigurationSource();
            // With Replace, the builder's settings overwrite anything the dictionary source
            // already holds for the same sections.
            builder.UpdateConfigurationWithReplace(configSource);

            // Logging calls made through the container only see these settings after this
            // assignment, so calls made before Configure runs use whatever container was current
            // then.
            EnterpriseLibraryContainer.Current =
                EnterpriseLibraryContainer.CreateDefaultContainer(configSource);
        }
    }
}
