/*
 * System.Text.Json converter that turns values read as object into concrete CLR types and writes
 * values by their runtime type.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ManagementServer.Web.JsonConverters
{
	public class ObjectToInferredTypesConverter
		: JsonConverter<object>
	{
		/// <summary>
		/// Integers that fit in a long become long (42 gives 42L) and other numbers become double
		/// (4.5); strings the reader accepts as DateTime become DateTime and other strings stay
		/// string; any other token becomes a JsonElement.
		/// </summary>
		public override object Read(
		  ref Utf8JsonReader reader,
		  System.Type typeToConvert,
		  JsonSerializerOptions options) => reader.TokenType switch
		  {
			  JsonTokenType.True => true,
			  JsonTokenType.False => false,
			  JsonTokenType.Number when reader.TryGetInt64(out long l) => l,
			  JsonTokenType.Number => reader.GetDouble(),
			  JsonTokenType.String when reader.TryGetDateTime(out System.DateTime datetime) => datetime,
			  JsonTokenType.String => reader.GetString(),
			  _ => ParseElement(ref reader)
		  };

		public override void Write(
		  Utf8JsonWriter writer,
		  object objectToWrite,
		  JsonSerializerOptions options) => System.Text.Json.JsonSerializer.Serialize(writer, objectToWrite, objectToWrite.GetType(), options);

		private static object ParseElement(ref Utf8JsonReader reader)
		{
			using (var document = JsonDocument.ParseValue(ref reader))
			{
				// Clone copies the element out of the document so it stays valid after the using
				// block disposes it.
				return document.RootElement.Clone();
			}
		}
	}
}
