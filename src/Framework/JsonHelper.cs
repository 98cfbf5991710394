using Newtonsoft.Json;

namespace Commom.Helper
{
    public static class JsonHelper
    {
        /// <summary>
        /// Reads T from JSON text; default for text that can't be parsed.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }
    }
}
