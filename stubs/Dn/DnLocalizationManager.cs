// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// DnLocalizationManager: strings from Resources/Localization.json, one flat JSON object
// {"key": "text with {0}"}, formatted with the args; a missing key gives the key itself.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class DnLocalizationManager
{
	static Dictionary<string, string> strings;

	public static string Get(string key, params object[] args)
	{
		if (strings == null)
		{
			var asset = Resources.Load<TextAsset>("Localization");
			if (asset != null) strings = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text);
		}
		string text;
		if (key == null || strings == null || !strings.TryGetValue(key, out text)) return key;
		return args == null || args.Length == 0 ? text : string.Format(text, args);
	}
}
