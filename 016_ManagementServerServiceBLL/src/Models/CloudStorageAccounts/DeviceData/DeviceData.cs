/*
 * XML payload for a device: a handle, id and type, plus a nested NsDeviceData block with version,
 * size and a data string. Serialize writes it with these fixed element names.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ManagementServer.Service.BLL.Models.CloudStorageAccounts.DeviceData
{
	[Serializable]
	public class DeviceData
	{
		[XmlElement(ElementName = "hSDD")]
		public uint Handle { get; set; }

		[XmlElement(ElementName = "id")]
		public string Id { get; set; }

		[XmlElement(ElementName = "deviceType")]
		public uint DeviceType { get; set; }

		[XmlElement(ElementName = "data")]
		public NsDeviceData Data { get; set; }

		internal string Serialize()
		{
			var serializer = new XmlSerializer(typeof(DeviceData));

			// No BOM and no XML declaration keep the output to the bare element tree;
			// CheckCharacters makes invalid XML characters throw.
			var utf8WithoutBom = new UTF8Encoding(false);
			var xmlWriterSettings = new XmlWriterSettings { Encoding = utf8WithoutBom, OmitXmlDeclaration = true, CheckCharacters = true };
			using (var memoryStream = new MemoryStream())
			{
				using (var xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
				{
					// An empty default namespace stops the serializer from adding xsi and xsd
					// attributes to the root element.
					var ns = new XmlSerializerNamespaces();
					ns.Add(string.Empty, string.Empty);
					serializer.Serialize(xmlWriter, this, ns);
				}

				// The buffer is read only after the XmlWriter's using block has closed it, so all
				// output has been flushed.
				var result = Encoding.UTF8.GetString(memoryStream.ToArray());
				return result;
			}
		}
	}

	[Serializable]
	public class NsDeviceData
	{
		/// <summary>
		/// New instances start at version 1.
		/// </summary>
		public NsDeviceData()
		{
			Version = 1;
		}

		[XmlElement(ElementName = "version")]
		public uint Version { get; set; }

		[XmlElement(ElementName = "size")]
		public int Size { get; set; }

		[XmlElement(ElementName = "data")]
		public string Data { get; set; }
	}
}
