/*
 * Reads one property value from the instances of a WMI class, returning the first non-empty string
 * found or an empty string if there is none. An exception from one instance is swallowed and the
 * next instance is tried.
 */
using System.Management;

namespace LicenseServer.Common
{
   class WmiHelper
   {
      /// <summary>
      /// Only instances whose filter property reads "True" count; an instance whose flag is False
      /// or missing is skipped.
      /// </summary>
      public static string GetWmiPropertyValue(string classPath, string propertyName, string propertyNameWhoseValueMustBeTrue)
      {
         string result = string.Empty;

         using (ManagementClass mc = new ManagementClass(classPath))
         {
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
               try
               {
                  object propertyValue = mo[propertyNameWhoseValueMustBeTrue];
                  if (propertyValue == null)
                      continue;
                  // Compares the string form, so a boolean true passes through its ToString value
                  // "True".
                  if (propertyValue.ToString() == "True")
                  {
                     result = mo[propertyName].ToString();
                     if (result != string.Empty) break;
                  }
               }
               catch
               {
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Takes the first instance with a non-null, non-empty value; null values are skipped without
      /// ending the search.
      /// </summary>
      public static string GetWmiPropertyValue(string classPath, string propertyName)
      {
         string result = string.Empty;

         using (ManagementClass mc = new ManagementClass(classPath))
         {
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
               try
               {
                  object propertyValue = mo[propertyName];
                  if (propertyValue == null)
                     continue;
                  result = propertyValue.ToString();
                  if (result != string.Empty) break;
               }
               catch
               {
               }
            }
         }

         return result;
      }
   }
}
