// Stands in for CustomXmlSerializer.XmlSerializationHelper (the CustomXmlSerializer library is not
// served): only the members the code base calls, done with System.Xml.Serialization.
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CustomXmlSerializer
{
    public static class XmlSerializationHelper
    {
        public static string Serialize<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
