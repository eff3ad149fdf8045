using System;
using System.IO;
using System.Text.Json;
using System.Xml.Serialization;

namespace WelbeVel.Serialize
{
	/// <summary>
	/// Turns save data into strings for PlayerPrefs and back. A read of an empty or broken string
	/// returns the type's default (null for classes), so callers can fall back with ??.
	/// </summary>
	public static class SerializeToString
	{
		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		public static string XmlSerializeToString<T>(this T value)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using(StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, value);
				return writer.ToString();
			}
		}

		public static T XmlDeserializeFromString<T>(this string text)
		{
			if(string.IsNullOrEmpty(text))
			{
				return default(T);
			}
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				using(StringReader reader = new StringReader(text))
				{
					return (T)serializer.Deserialize(reader);
				}
			}
			catch(InvalidOperationException)
			{
				return default(T);
			}
		}

		public static string JsonSerializeToString<T>(T value)
		{
			return JsonSerializer.Serialize(value, jsonOptions);
		}

		public static T JsonDeserializeFromString<T>(string text)
		{
			if(string.IsNullOrEmpty(text))
			{
				return default(T);
			}
			try
			{
				return JsonSerializer.Deserialize<T>(text, jsonOptions);
			}
			catch(JsonException)
			{
				return default(T);
			}
		}
	}
}
