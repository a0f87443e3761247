using System.Collections.Generic;
using PlayFab.Json;
using UnityEngine;

namespace Assets.Scripts.Tools.Localization
{
    /// <summary>
    /// The game's texts by key, from the English table in Resources; a missing key is shown as itself.
    /// </summary>
    public class LocalizationService
    {
        public static readonly LocalizationService Instance = new LocalizationService();

        private Dictionary<string, string> table;

        public string Get(string key)
        {
            if (table == null)
            {
                table = PlayFabSimpleJson.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization/English").text);
            }
            string value;
            return table.TryGetValue(key, out value) ? value : key;
        }
    }
}
