// Stand-in for JsonFx.Json (the JSON library the client names): reading hands on to Newtonsoft.Json.
namespace JsonFx.Json
{
	public class JsonReader
	{
		/// <summary>Reads the JSON text into a new T.</summary>
		public static T Deserialize<T>(string value)
		{
			return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
		}
	}
}
