namespace LogTransforms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;

    /// <summary>
    /// Allow translation of the engine messages
    /// by default uses the dictionaries in the assembly, but 
    /// can take an external folder path
    /// </summary>
    public class Translator : INotifyPropertyChanged
    {
        #region Constants

        /// <summary>
        /// Marks dictionary files and resources; the rest of the name after the prefix is the
        /// three-letter language code.
        /// </summary>
        private const string DictionaryFilePrefix = "dictionary_";

        #endregion

        #region Static Fields

        private static readonly object InstanceLock = new object();

        private static volatile Translator instance;

        #endregion

        #region Fields

        /// <summary>
        ///  Folder Path where the dictionaries reside - if not provided by constructor then assembly is used
        /// </summary>
        private readonly string dictionaryPath;

        /// <summary>
        /// Maps a three-letter code to a file path, or to a resource name when no folder was given.
        /// </summary>
        private readonly Dictionary<string, string> supportedLanguages = new Dictionary<string, string>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructor gets the list of support languages in the dictionary path
        /// </summary>
        /// <param name="dictionaryFolder"></param>
        public Translator(string dictionaryFolder)
        {
            this.dictionaryPath = dictionaryFolder;
            // Throws if the folder does not exist. Only the folder itself is searched.
            var files = Directory.GetFiles(dictionaryFolder, DictionaryFilePrefix + "*.*");
            // This ends in SetLanguage, so construction fails when neither the installed UI
            // language nor "enu" has a dictionary.
            this.InitializeSupportLanguages(files);
        }

        /// <summary>
        /// Constructor gets the list of support languages in the assembly
        /// </summary>
        public Translator()
        {
            // All resource names are passed in; the prefix check filters out the ones that are not
            // dictionaries.
            var resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            this.InitializeSupportLanguages(resourceNames);
        }

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// static instance of Translator
        /// </summary>
        public static Translator Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (InstanceLock)
                    {
                        if (instance == null)
                        {
                            // The singleton always uses the embedded dictionaries; an external
                            // folder needs the public constructor.
                            instance = new Translator();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets/sets the instance of the language resource XmlDocument
        /// </summary>
        public XmlDocument LanguageDocument { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Compares codes case-insensitively. An unmatched code yields the installed UI culture, so
        /// a culture is always returned.
        /// </summary>
        public static CultureInfo GetCultureFromThreeLetter(string cultureName)
        {
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (culture.ThreeLetterWindowsLanguageName.ToUpper() == cultureName.ToUpper())
                {
                    return culture;
                }
            }

            return CultureInfo.InstalledUICulture;
        }

        /// <summary>
        /// Set the Dictionary file to load based on the language id passed in. 
        /// Id's are in the format of :
        /// enu - english
        /// frc - french
        /// are the 3 letter Windows language Id from the LCID calls
        /// </summary>
        /// <param name="language"></param>
        public void SetLanguage(string language)
        {
            // The lookup is case-sensitive, so "FRA" is not supported when the dictionary was
            // found as "fra".
            if (!this.IsSupported(language))
            {
                throw new ArgumentException("Given language not supported", "language");
            }

            var doc = new XmlDocument();
            var resource = this.supportedLanguages[language];
            // With no folder the mapped value is a resource name; otherwise it is a file path.
            if (string.IsNullOrEmpty(this.dictionaryPath))
            {
                var stream =
                    Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
                if (stream == null)
                {
                    throw new FileNotFoundException("Could not find resource file for selected language.", resource);
                }

                doc.Load(stream);
            }
            else
            {
                doc.Load(resource);
            }

            CultureInfo culture = GetCultureFromThreeLetter(language);
            if (culture != null)
            {
                // Only the calling thread's UI culture changes.
                System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            }

            // The document is replaced only after a successful load, so a failed load keeps the
            // previous language.
            this.LanguageDocument = doc;
            this.NotifyPropertyChanged("LanguageDocument");
        }

        /// <summary>
        /// Finds the corresponding text value in the key/value pairs
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string Translate(string key)
        {
            // The key is quoted as an XPath literal so quotes inside it cannot break the
            // expression. A missing key yields an empty string.
            var node = this.LanguageDocument.SelectSingleNode("//String[@Key=" + ToXPathLiteral(key) + "]");

            if (node != null)
            {
                return node.InnerText;
            }

            return string.Empty;
        }

        public bool IsSupported(string language)
        {
            return this.supportedLanguages.ContainsKey(language);
        }

        #endregion

        #region Methods

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// XPath 1.0 literals have no escapes, so the delimiter is chosen to avoid the value's
        /// quotes. For a'b"c it falls back to concat('a',"'",'b"c').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            value = value ?? string.Empty;
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }

            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }

            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        private void InitializeSupportLanguages(IEnumerable<string> files)
        {
            foreach (string FileName in files)
            {
                if (FileName.Contains(DictionaryFilePrefix))
                {
                    // For a folder file "C:\d\dictionary_fra.xml" this gives "dictionary_fra", and
                    // the split and prefix removal below give "fra".
                    var ThreeLetterCode = Path.GetFileNameWithoutExtension(FileName);
                    if (!string.IsNullOrEmpty(ThreeLetterCode))
                    {
                        // In Resource Folder, we have files with such names "BackupClient.Messages._lib.dictionary_fra", 
                        // so first we need to split it to get last element which is the real three-letter language code.
                        var array = ThreeLetterCode.Split('.');
                        ThreeLetterCode = array[array.Length - 1];

                        ThreeLetterCode = ThreeLetterCode.Replace(DictionaryFilePrefix, string.Empty);
                        // Add throws on a repeated code, for example dictionary_fra.xml and
                        // dictionary_fra.txt in the same folder.
                        this.supportedLanguages.Add(ThreeLetterCode, FileName);
                    }
                }
            }

            string InstalledUILanguage = CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName;

            // SetLanguage throws if the "enu" fallback is also missing.
            this.SetLanguage(this.IsSupported(InstalledUILanguage) ? InstalledUILanguage : "enu");
        }

        #endregion
    }
}
