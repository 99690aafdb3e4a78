// Stands in for CustomXmlSerializer.CustomXmlSerializer (the CustomXmlSerializer library is not
// served): ToXml writes any object as XML, through XmlSerializer where the type allows it, else
// through its public simple-valued properties and the items of its collection properties (so a
// database command shows its text, type, timeout and parameters).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace CustomXmlSerializer
{
    public static class CustomXmlSerializer
    {
        public static string ToXml(this object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true };
            try
            {
                var serializer = new XmlSerializer(value.GetType());
                using (var text = new StringWriter())
                {
                    using (var writer = XmlWriter.Create(text, settings))
                    {
                        serializer.Serialize(writer, value);
                    }
                    return text.ToString();
                }
            }
            catch (InvalidOperationException)
            {
                // XmlSerializer cannot take this type (interfaces, no parameterless constructor, ...).
            }

            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    WriteObject(writer, value.GetType().Name, value, 1);
                }
                return text.ToString();
            }
        }

        private static void WriteObject(XmlWriter writer, string name, object value, int depth)
        {
            writer.WriteStartElement(XmlConvert.EncodeLocalName(name));
            if (IsSimple(value))
            {
                writer.WriteString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (value != null)
            {
                var written = new System.Collections.Generic.HashSet<string>();
                foreach (var property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // A property hidden by a "new" one of a derived class is listed twice: written once.
                    if (!property.CanRead || property.GetIndexParameters().Length > 0 || !written.Add(property.Name))
                    {
                        continue;
                    }

                    object propertyValue;
                    try
                    {
                        propertyValue = property.GetValue(value, null);
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    if (IsSimple(propertyValue))
                    {
                        WriteObject(writer, property.Name, propertyValue, 0);
                    }
                    else if (propertyValue is IEnumerable items && depth > 0)
                    {
                        writer.WriteStartElement(XmlConvert.EncodeLocalName(property.Name));
                        foreach (var item in items)
                        {
                            WriteObject(writer, item == null ? "null" : item.GetType().Name, item, depth - 1);
                        }
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
        }

        private static bool IsSimple(object value)
        {
            return value is string || value is DBNull || value is DateTime || value is DateTimeOffset || value is TimeSpan
                || value is Guid || value is decimal || (value != null && (value.GetType().IsPrimitive || value.GetType().IsEnum));
        }
    }
}
