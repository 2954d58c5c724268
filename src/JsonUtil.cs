using System;
using Newtonsoft.Json;
using Alvedex;

/// <summary>
/// The JSON converters that every save and config goes through.
/// </summary>
public static class JsonUtil
{
	public static JsonConverter[] converters = { new BigIntegerConverter() };

	/// <summary>Writes a BigInteger as a string; reads it from a string or a number.</summary>
	private class BigIntegerConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(BigInteger);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return reader.TokenType == JsonToken.Null ? null : new BigInteger(Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture));
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue(value.ToString());
		}
	}
}
