using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace CalviNor
{
    /// <summary>
    /// The game's text by key, in the chosen language. Each language's table is a flat JSON object of
    /// key to text, the TextAsset at Resources "Localization/&lt;language&gt;". It starts with the saved
    /// language; a key the table lacks, or a language with no table, gives the key itself.
    /// </summary>
    public static class Localization
    {
        public static event MethodVoid localizeUpdate;

        private static string currentLanguage;
        private static Dictionary<string, string> table;

        /// <summary>
        /// Setting it loads that language's table and tells every listener to refresh its text.
        /// </summary>
        public static string language
        {
            get
            {
                if (table == null)
                {
                    Load(GameSave.Language);
                }
                return currentLanguage;
            }
            set
            {
                Load(value);
                if (localizeUpdate != null)
                {
                    localizeUpdate();
                }
            }
        }

        public static string Get(string key)
        {
            if (table == null)
            {
                Load(GameSave.Language);
            }
            string text;
            return table.TryGetValue(key, out text) ? text : key;
        }

        public static void SetText(string key, ref Text textField)
        {
            textField.text = Get(key);
        }

        private static void Load(string newLanguage)
        {
            currentLanguage = newLanguage;
            TextAsset asset = Resources.Load<TextAsset>("Localization/" + newLanguage);
            table = asset != null ? JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
        }
    }
}
