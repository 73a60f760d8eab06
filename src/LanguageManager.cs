using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanguageManager
{
	// In the order of the settings screen's flags and of GameGUI's gameovers.
	public static string[] langNames = new string[] { "English", "Spanish", "French", "German", "Italian", "Portuguese", "Russian", "Chinese", "Japanese", "Korean", "Arabic", "Turkish" };
	public static int loadedLang = 0;
	private static Dictionary<string, string> texts = new Dictionary<string, string>();
	
	public static IEnumerator LoadLanguage(int lang)
	{
		WWW file = new WWW("file://" + Application.streamingAssetsPath + "/Languages/" + langNames[lang] + ".txt");
		yield return file;
		if (!string.IsNullOrEmpty(file.error)) {
			Debug.Log(file.error);
			yield break;
		}
		Dictionary<string, string> loaded = new Dictionary<string, string>();
		foreach (string line in file.text.Split('\n')) {
			int eq = line.IndexOf('=');
			if (eq > 0)
				loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		texts = loaded;
		loadedLang = lang;
	}
	
	// Texts that the language lacks, such as the objects' names, are shown as they are.
	public static string GetText(string key)
	{
		string text;
		if (texts.TryGetValue(key, out text))
			return text;
		return key;
	}
}
