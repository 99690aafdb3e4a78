/*
 * Newtonsoft.Json converter that writes a Claim as an object with its Type, Value, ValueType,
 * Issuer and OriginalIssuer, and rebuilds a Claim from that shape.
 */
using System;
using System.Security.Claims;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ManagementServer.Web.JsonConverters
{
	public class JsonClaimConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return (objectType == typeof (Claim));
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var claim = (Claim)value;
			var obj = new JObject();
			obj.Add("Type", claim.Type);
			obj.Add("Value", claim.Value);
			obj.Add("ValueType", claim.ValueType);
			obj.Add("Issuer", claim.Issuer);
			obj.Add("OriginalIssuer", claim.OriginalIssuer);
			obj.WriteTo(writer);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var obj = JObject.Load(reader);
			var type = (string)obj["Type"];

			var jvalue = obj["Value"];
			// A non-string Value is kept as its compact JSON text, so the number 5 becomes "5" and
			// the object {"a":1} becomes the string {"a":1}.
			var value = jvalue.Type == JTokenType.String ? (string)jvalue : jvalue.ToString(Formatting.None);

			var valueType = (string)obj["ValueType"];
			var issuer = (string)obj["Issuer"];
			var originalIssuer = (string)obj["OriginalIssuer"];

			return new Claim(type, value, valueType, issuer, originalIssuer);
		}
	}
}
