// Stand-in for JsonFx 1.x (JsonFx.Json): the static reader and writer, handing on to Newtonsoft.Json.
// Public fields and properties are bound by name; members the text lacks keep their defaults.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrEmpty(value)) return default(T);
			return JsonConvert.DeserializeObject<T>(value);
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Formatting.None);
		}
	}
}
