// Stand-in for JsonFx.Json (the JSON library the client names): writing hands on to Newtonsoft.Json.
namespace JsonFx.Json
{
	public class JsonWriter
	{
		/// <summary>Writes the object's public fields and properties as JSON text.</summary>
		public static string Serialize(object data)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(data);
		}
	}
}
