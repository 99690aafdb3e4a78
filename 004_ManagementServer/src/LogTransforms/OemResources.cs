using System.IO;
using System.Reflection;
using System.Resources;

namespace LogTransforms
{
    using BackupClient.Oem;
    using BackupClient.Oem.Xml;

    /// <summary>
    /// Branding resources read from OEM.xml embedded in this assembly.
    /// </summary>
    public class OemResources
    {
        #region Constants

        private const string OemResourceFileName = "OEM.xml";

        #endregion

        #region Static Fields

        private static readonly object InstanceLock = new object();

        /// <summary>
        /// Volatile so a thread that skips the lock never sees a partly built instance.
        /// </summary>
        private static volatile OemResources instance;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResources"/> class.
        /// </summary>
        public OemResources()
        {
            // Load OEM resources embedded in the executing assembly
            string sOem = FileSystemHelper.AssemblyResourceLoader.Load(Assembly.GetExecutingAssembly(), OemResources.OemResourceFileName);
            // A load or parse failure propagates out of Instance and leaves it null, so the next
            // access tries again.
            this.Resources = OemFactory.Create(sOem);
        }

        /// <summary>
        /// static instance of OemResources
        /// </summary>
        public static OemResources Instance
        {
            get
            {
                // The outer check avoids the lock once the instance exists. The inner one stops
                // two threads that both passed the first check from each building one.
                if (instance == null)
                {
                    lock (InstanceLock)
                    {
                        if (instance == null)
                        {
                            instance = new OemResources();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// instance of OEM
        /// </summary>
        public OEM Resources { get; set; }

        #endregion
    }
}
