/*
 * Loads key=value lines from a text resource into a dictionary and answers lookups by key. Keys
 * are normalised the same way when stored and when queried, so case and spacing need not match the
 * file. Loading runs at construction and again on each reload.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class DynamicConfigManager : Singleton<DynamicConfigManager>
{
    Dictionary<string, string> datos;
    private static string configFile = "c/config.bytes";

    protected DynamicConfigManager()
    {
        reload();
    }

    private string normaliceString(string key)
    {
        // " Max Players " becomes "max_players": the key is trimmed and lowercased, characters
        // outside the listed class are removed, and spaces are turned into underscores.
        string result = Regex.Replace(key.Trim().ToLower(), @"[^A-Za-z 0-9 \.,\?""!@#\$%\^&\*\(\)-_=\+;:<>\/\\\|\}\{\[\]`~]*", string.Empty);
        return Regex.Replace(result, " ", "_");
    }


    public string getConfig(string key)
    {
        string result = normaliceString(key);
        if (datos.ContainsKey(result))
        {
            return datos[result];
        }
        // Missing keys yield an empty string rather than throwing.
        return string.Empty;
    }


    public void reload()
    {
        // A fresh dictionary means keys dropped from the file vanish after reload.
        datos = new Dictionary<string, string>();

        StringReader lGameResourceReader = null;

        lGameResourceReader = new StringReader(Singleton<ResourceManager>.Instance.getTextFile(configFile));

        if (lGameResourceReader == null)
        {
            Debug.Log(configFile + " not found or not readable");
        }
        else
        {

            
            string line;
            while ((line = lGameResourceReader.ReadLine()) != null)
            {
                string key, valor;
                line = line.Trim();
                if (line.Length > 0)
                    if (!line.StartsWith("#"))
                    {
                        // Only the first '=' splits the line, so "a = x=y" stores "x=y" under "a";
                        // a repeated key keeps its last value.
                        int indexOfEqual = line.IndexOf('=');
                        if (indexOfEqual != -1)
                        {
                            key = normaliceString(line.Substring(0, indexOfEqual));
                            valor = line.Substring(indexOfEqual + 1).Trim();
                            datos[key] = valor;
                        }
                    }

            }

        }
    }
}
