/*
 * Reads the "config" text asset from Resources once, when the singleton instance is built, and
 * parses it into a key/value dictionary. Blank lines, lines starting with "#" and lines without
 * "=" are skipped. getConfig then looks up values in that dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ConfigManager : Singleton<ConfigManager> {
	private static string configfile = "config";
    private Dictionary<string, string> datos;

    protected ConfigManager()
    {
        datos = new Dictionary<string, string>();
				
				StringReader textReader = null;
				
				// When no such asset exists, the cast yields null, nothing is parsed and datos
				// stays empty.
				var textAsset = (TextAsset)Resources.Load (configfile, typeof(TextAsset));        
				textReader = textAsset != null ? new StringReader(textAsset.text) : null;
				
				if (textReader == null)
				{
					Debug.Log(configfile+" not found or not readable");
				}
				else
				{
					string line;
					while(( line = textReader.ReadLine() ) != null)
					{
							string key, value;
							int pos;
							string trimLine = line.Trim();
							if ( trimLine.Length > 0 && !trimLine.StartsWith("#") )
							{
									// Splitting at the first "=" lets values contain "=": "url =
									// a=b" gives key "url" and value "a=b".
									if((pos = trimLine.IndexOf('=')) != -1)
									{
											key = trimLine.Substring(0, pos).Trim();
											value = trimLine.Substring(pos + 1).Trim();
											
											// A repeated key overwrites the earlier value, so the
											// last line wins.
											datos[key] = value;
									}
							}
					}
				}

    }

    public string getConfig(string key)
    {
        if(datos.ContainsKey(key))
        {
            return datos[key];
        }

        // A missing key and a key with an empty value both return an empty string.
        return string.Empty;
    }
}
