using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FileSystemHelper
{
    /// <summary>
    /// Reads a text file embedded in an assembly, found by its file name at the end of the
    /// namespace-qualified resource name.
    /// </summary>
    public static class AssemblyResourceLoader
    {
        public static string Load(Assembly assembly, string fileName)
        {
            var resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(x => x == fileName || x.EndsWith("." + fileName, StringComparison.OrdinalIgnoreCase));
            if (resourceName == null)
            {
                throw new FileNotFoundException(string.Format("Embedded resource '{0}' not found in {1}", fileName, assembly.FullName), fileName);
            }

            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
