/*
 * Reads key=value lines from the localization text resource into the one shared instance and
 * returns a key's text, or the key itself when none is found; the second GetLabel puts arg into
 * {0}.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	public static Localization ins = new Localization();

	private Dictionary<string, string> labels = new Dictionary<string, string>();

	public Localization()
	{
		TextAsset txtAsset = (TextAsset)Resources.Load("localization", typeof(TextAsset));
		if (txtAsset == null) return;
		foreach (string line in txtAsset.text.Split('\n'))
		{
			string[] pair = line.TrimEnd('\r').Split(new char[] { '=' }, 2);
			if (pair.Length == 2) labels[pair[0]] = pair[1];
		}
	}

	public string GetLabel(string key)
	{
		return labels.ContainsKey(key) ? labels[key] : key;
	}

	public string GetLabel(string key, string arg)
	{
		return string.Format(GetLabel(key), arg);
	}
}
