// JsonFx replacement (no registry serves JsonFx): JsonReader.Deserialize hands on to System.Text.Json, public fields
// included. The namespace JsonFx.Json is imported by two files and holds nothing, since nothing is called from it.
using System.Text.Json;

namespace JsonFx.Json
{
}

namespace JsonFx.Serialization
{
    public class JsonReader
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T Deserialize<T>(string value)
        {
            return JsonSerializer.Deserialize<T>(value, options);
        }
    }
}
