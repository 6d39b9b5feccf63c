using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts: Resources/lang/en.txt, one "key=value" a line; {0}.. take the args.
/// </summary>
public class LM
{
	static Dictionary<string, string> _texts;

	public static string getText(string key, params object[] args)
	{
		if (_texts == null)
		{
			_texts = new Dictionary<string, string>();
			foreach (string line in Resources.Load<TextAsset>("lang/en").text.Split('\n'))
			{
				int i = line.IndexOf('=');
				if (i > 0) _texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
			}
		}
		string s;
		if (!_texts.TryGetValue(key, out s)) return key;
		return args.Length > 0 ? string.Format(s, args) : s;
	}
}
