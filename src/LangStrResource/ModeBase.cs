using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace LangStrResource
{
    /// <summary>
    /// 多语言文本
    /// </summary>
    public static class ModeBase
    {
        private static readonly Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// The current language, set by the host. Chinese (zh-CN), the default, is the text that the
        /// code passes; another language is read from the LangStrResource/{Language}.json that ships with the module.
        /// </summary>
        public static string Language { get; set; } = "zh-CN";

        /// <summary>
        /// The current language's text for key, or text when the language lacks the key.
        /// </summary>
        public static string GetLangStrEx(string text, string key)
        {
            Dictionary<string, string> table = GetTexts(Language);
            string value;
            return table != null && table.TryGetValue(key, out value) ? value : text;
        }

        private static Dictionary<string, string> GetTexts(string language)
        {
            lock (texts)
            {
                Dictionary<string, string> table;
                if (!texts.TryGetValue(language, out table))
                {
                    using (Stream stream = typeof(ModeBase).Assembly.GetManifestResourceStream("LangStrResource." + language + ".json"))
                    {
                        table = stream == null ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(new StreamReader(stream).ReadToEnd());
                    }
                    texts[language] = table;
                }
                return table;
            }
        }
    }
}
