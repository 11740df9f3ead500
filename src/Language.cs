using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

// The key,value table of Resources/Language, in English.
public static class Language
{
	public static CultureInfo usedCultureInfo = CultureInfo.InvariantCulture;

	private static Dictionary<string, string> table;

	private static Dictionary<string, string> Table
	{
		get
		{
			if (table == null)
			{
				table = new Dictionary<string, string>();
				TextAsset asset = Resources.Load<TextAsset>("Language");
				List<List<string>> lines = ResourcesManager.parseCSV(asset.text);
				// The first line is the header.
				for (int i = 1; i < lines.Count; i++)
				{
					if (lines[i].Count > 1)
					{
						table[lines[i][0]] = lines[i][1];
					}
				}
			}
			return table;
		}
	}

	// An unknown key is shown as itself.
	public static string Get(string key)
	{
		string value;
		return Table.TryGetValue(key, out value) ? value : key;
	}

	public static bool ExistKey(string key)
	{
		return Table.ContainsKey(key);
	}

	public static LanguageCode CurrentLanguage()
	{
		return LanguageCode.EN;
	}
}
