/*
 * Reads the key/value startup parameters. In the browser they come from the host's InitParams. Out
 * of browser, with isolated storage enabled, they come from a dictionary serialized to
 * initParams.txt, which SaveInitParams writes. GetInitParam rereads the whole set on every call
 * and returns null for an absent key. RequireOutOfBrowser is true only when its parameter is
 * exactly "1", so "true" or a missing value both give false.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Windows;

namespace ManagementServer
{
    public class InitParams
    {
        public static bool RequireOutOfBrowser
        {
            get { return GetInitParam("RequireOutOfBrowser") == "1"; }
        }

        public static string GetInitParam(string key)
        {
            string result = null;

            var initParams = GetInitParams();

            // A missing key leaves result null instead of throwing, so callers can test for null
            // and fall back to a default.
            if (initParams.Keys.Contains(key))
            {
                result = initParams[key];
            }

            return result;
        }

        public static void SaveInitParams(Dictionary<string, string> initParams)
        {
            using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // FileMode.Create truncates any existing file, so the saved dictionary fully
                // replaces the previous set.
                using (
                    IsolatedStorageFileStream isolatedStream = new IsolatedStorageFileStream("initParams.txt", System.IO.FileMode.Create, isolatedStorage))
                {
                    var serializer = new DataContractSerializer(typeof(Dictionary<string, string>));
                    serializer.WriteObject(isolatedStream, initParams);
                }
            }
        }

        private static IDictionary<string, string> GetInitParams()
        {
            // In desktop mode, get the InitParams from out-of-browser storage
            IDictionary<string, string> result;

            // The file is read only out of browser with isolated storage enabled; in every other
            // case, including out of browser with storage disabled, the host's parameters are
            // used.
            if (Application.Current.IsRunningOutOfBrowser && IsolatedStorageFile.IsEnabled)
            {
                using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // OpenOrCreate makes an empty file on first run, and its zero length leaves
                    // result as an empty dictionary, so every lookup returns null.
                    using (IsolatedStorageFileStream isolatedStream = new IsolatedStorageFileStream("initParams.txt", System.IO.FileMode.OpenOrCreate, isolatedStorage))
                    {
                        result = new Dictionary<string, string>();

                        if (isolatedStream.Length > 0)
                        {
                            var serializer = new DataContractSerializer(typeof(Dictionary<string, string>));
                            result = (Dictionary<string, string>)serializer.ReadObject(isolatedStream);
                        }
                    }
                }
            }
            else
            {
                result = (IDictionary<string, string>)Application.Current.Host.InitParams;
            }

            return result;
        }
    }
}
