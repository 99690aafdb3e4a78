/*
 * Newtonsoft.Json converter that stores a ClaimsPrincipal as an object holding an Identities array
 * and rebuilds the principal from that array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ManagementServer.Web.JsonConverters
{
	public class JsonClaimsPrincipalConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return typeof(ClaimsPrincipal) == objectType;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var obj = JObject.Load(reader);
			// Both directions pass the caller's serializer, so converters registered on it apply
			// to each ClaimsIdentity and to the claims inside it.
			var identities = obj["Identities"].ToObject<IEnumerable<ClaimsIdentity>>(serializer);
			return new ClaimsPrincipal(identities);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var principal = (ClaimsPrincipal)value;
			var obj = new JObject();
			obj.Add("Identities", new JArray(principal.Identities.Select(x => JObject.FromObject(x, serializer))));
			obj.WriteTo(writer);
		}
	}
}
