using System.Web;
using AutoMapper;
using System.Runtime.Serialization;
using System.IO;
using System.Xml;
using System.Management;
using System.Security;

namespace LicenseServer.Client
{
    #region WmiHelper

    public class WmiHelper
    {
        /// <summary>
        /// Gets WMI property value
        /// </summary>
        /// <param name="classPath">Any WMI-supported class path like Win32_ComputerSystem</param>
        /// <param name="propertyName">Any valid WMI-supported class property name</param>
        /// <returns>Returns the property value upon successful query or string empty on unsuccessful</returns>
        public static string GetWmiPropertyValue(string classPath, string propertyName, string propertyNameWhoseValueMustBeTrue)
        {
            string value = string.Empty; // returned value
            ManagementObjectCollection instances;
            try
            {
                // Get query for the class
                ManagementClass mc = new ManagementClass(classPath);
                instances = mc.GetInstances();
            }
            catch
            {
                // Where WMI itself is missing (not Windows) the query is unsuccessful: empty string.
                return value;
            }
            foreach (ManagementObject m in instances)
            {
                // Indexing a missing property throws outside the try block below, so the filter
                // property must exist on the class.
                if (m[propertyNameWhoseValueMustBeTrue].ToString() == "True")
                {
                    // Instances whose value is null or cannot be read are skipped silently.
                    try
                    {
                        // Get the value
                        value = m[propertyName].ToString();
                        // If we found the needed value of the property then return it
                        if (value != string.Empty) break;
                    }
                    catch
                    {

                    }
                }
            }
            // Empty string when no instance matched or none had a readable value.
            return value;
        }

        /// <summary>
        /// Gets WMI property value
        /// </summary>
        /// <param name="classPath">Any WMI-supported class path like Win32_ComputerSystem</param>
        /// <param name="propertyName">Any valid WMI-supported class property name</param>
        /// <returns>Returns the property value upon successful query or string empty on unsuccessful</returns>
        public static string GetWmiPropertyValue(string classPath, string propertyName)
        {
            string value = string.Empty; // returned value
            ManagementObjectCollection instances;
            try
            {
                // Get query for the class
                ManagementClass mc = new ManagementClass(classPath);
                instances = mc.GetInstances();
            }
            catch
            {
                // Where WMI itself is missing (not Windows) the query is unsuccessful: empty string.
                return value;
            }
            // If we found the needed value of the property then return it
            foreach (ManagementObject m in instances)
            {
                // A null value makes ToString throw; the empty catch moves on to the next
                // instance.
                try
                {
                    // Get the value
                    value = m[propertyName].ToString();
                    // Stops at the first instance with a non-empty value, e.g. the first of
                    // several processors or disks.
                    if (value != string.Empty) break;
                }
                catch
                {

                }
            }
            return value;
        }
    }

    #endregion

    #region Serializer

    public class DataContractSerializationHelper
    {
        /// <summary>
        /// Serializes the object into xml
        /// </summary>
        public static string Serialize<T>(T data)
        {
            string returnVal = null;

            // The runtime type is used, so a derived object passed as its base type still
            // serializes all of its members.
            DataContractSerializer ser = new DataContractSerializer(data.GetType());

            using (StringWriter sw = new StringWriter())
            {
                using (XmlTextWriter writer = new XmlTextWriter(sw))
                {
                    ser.WriteObject(writer, data);
                }

                // The XML is read only after the writer is disposed, which flushes it into the
                // StringWriter.
                returnVal = sw.ToString();
            }

            return returnVal;
        }

        /// <summary>
        /// Deserializes the xml into the object
        /// </summary>
        public static T Deserialize<T>(string xmlSerialized)
        {
            T returnVal = default(T);

            DataContractSerializer ser = new DataContractSerializer(typeof(T));

            using (StringReader sr = new StringReader(xmlSerialized))
            {
                using (XmlTextReader reader = new XmlTextReader(sr))
                {
                    // DTDs are rejected, so input that contains a DOCTYPE throws instead of being
                    // read.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    returnVal = (T)ser.ReadObject(reader);
                }
            }

            return returnVal;
        }
    }

    #endregion
}
