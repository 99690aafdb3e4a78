/*
 * Resolves files referenced during XML processing from the assembly's embedded resources. It falls
 * back to normal URL resolution when no matching resource exists.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace LogTransforms
{
    public class EmbeddedResourceResolver : XmlUrlResolver
    {
        private readonly Assembly assembly;

        private readonly string fileNamespace;

        public EmbeddedResourceResolver()
            : this(Assembly.GetExecutingAssembly(), typeof(EmbeddedResourceResolver).Namespace + ".XSLT")
        {
        }

        public EmbeddedResourceResolver(Assembly assembly, string resourceNs)
        {
            this.assembly = assembly;
            this.fileNamespace = resourceNs;
        }

        public override object GetEntity(Uri absoluteUri, string role, Type returnType)
        {
            // Only the file name of the URI is kept. For example, ".../a/b/common.xsl" with the
            // default namespace maps to "LogTransforms.XSLT.common.xsl", so folders with the same
            // file name share one resource.
            string filePath = this.fileNamespace + '.' + Path.GetFileName(absoluteUri.AbsolutePath);
            var resPath = this.assembly.GetManifestResourceStream(filePath);
            return (resPath == null) ? base.GetEntity(absoluteUri, role, returnType) : resPath;
        }
    }
}
