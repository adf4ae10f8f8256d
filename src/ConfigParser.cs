using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts, read from Resources/dictionary.txt, one key=value a line.
/// </summary>
public class ConfigParser
{
	//every text by its key
	Dictionary<string, string> d_words = new Dictionary<string, string>();
	
	public ConfigParser()
	{
		TextAsset o_file = (TextAsset)Resources.Load("dictionary");
		
		foreach(string s_line in o_file.text.Split('\n'))
		{
			//the key runs to the first '='
			int i_split = s_line.IndexOf('=');
			
			if(i_split > 0)
			{
				d_words[s_line.Substring(0, i_split).Trim()] = s_line.Substring(i_split+1).Trim();
			}
		}
	}
	
	//the text of that key, or the key itself when the file has none
	public string GetWord(string as_key)
	{
		string s_word;
		
		if(d_words.TryGetValue(as_key, out s_word))
		{
			return s_word;
		}
		
		return as_key;
	}
}
