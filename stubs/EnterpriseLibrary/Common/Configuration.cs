// Stands in for Microsoft Enterprise Library 5 Common (Microsoft.Practices.EnterpriseLibrary.Common.Configuration):
// the configuration source over the application's .config file and the container that builds the blocks from it.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>A source of configuration sections (the XML element of each section).</summary>
    public interface IConfigurationSource : IDisposable
    {
        /// <summary>The section element, or null when the source has no such section.</summary>
        XElement GetSection(string sectionName);
    }

    /// <summary>Reads the sections of the running application's configuration file (App.config).</summary>
    public class SystemConfigurationSource : IConfigurationSource
    {
        private readonly XElement root;

        public SystemConfigurationSource()
        {
            var file = ConfigurationFile;
            root = file != null && File.Exists(file) ? XDocument.Load(file).Root : null;
        }

        public static string ConfigurationFile
        {
            get
            {
#if NETFRAMEWORK
                return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
#else
                var file = AppContext.GetData("APP_CONFIG_FILE") as string;
                var entry = Assembly.GetEntryAssembly();
                return file ?? (entry != null && entry.Location.Length > 0 ? entry.Location + ".config" : null);
#endif
            }
        }

        public XElement GetSection(string sectionName)
        {
            return root == null ? null : root.Element(sectionName);
        }

        public void Dispose()
        {
        }
    }

    public static class ConfigurationSourceFactory
    {
        /// <summary>The configuration source of the application's own configuration file.</summary>
        public static IConfigurationSource Create()
        {
            return new SystemConfigurationSource();
        }
    }

    /// <summary>The container that hands out the blocks' objects built from the application's configuration.</summary>
    public class EnterpriseLibraryContainer
    {
        private static readonly EnterpriseLibraryContainer current = new EnterpriseLibraryContainer();
        private readonly Lazy<LogWriter> logWriter = new Lazy<LogWriter>(() => new LogWriterFactory(ConfigurationSourceFactory.Create()).Create());

        public static EnterpriseLibraryContainer Current
        {
            get { return current; }
        }

        /// <summary>
        /// The LogWriter configured by the loggingConfiguration section (one per container); throws
        /// ActivationException when it cannot be built, e.g. when the section is missing.
        /// </summary>
        public T GetInstance<T>()
        {
            try
            {
                if (typeof(T) == typeof(LogWriter))
                {
                    return (T)(object)logWriter.Value;
                }
                throw new InvalidOperationException("No registration for type " + typeof(T).FullName + ".");
            }
            catch (Exception ex)
            {
                throw new ActivationException("Activation error occurred while trying to get instance of type " + typeof(T).Name + ".", ex);
            }
        }
    }
}
