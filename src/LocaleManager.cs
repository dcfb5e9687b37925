/*
 * Chooses the game's display language and holds the translated strings. The constructor reads the
 * saved language, or picks one from config and system settings and saves it. Awake fills one
 * dictionary, first from the bundled Resources file and then from the downloaded file, so
 * downloaded entries replace bundled ones with the same key. getString looks keys up after
 * normalising them the same way readStrings stores them. changeLang only moves a pending choice
 * through the languages, and confirmChangeLang commits it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/*Singleton Instance getter
	Example:	mystring = Singleton<LocaleManager>.Instance.getString("menu_about"); 
*/
public class LocaleManager : Singleton<LocaleManager>
{
	private SystemLanguage currentLanguage;
	private SystemLanguage tmpLanguage;
	/// <summary>
	/// Created in Awake, so getString must not be called before Awake has run.
	/// </summary>
	private Dictionary<string, string> translations = null;
	
	public LocaleManager()
	{
		int val = 0;
		// This calls the two-argument overload, so "password" is the encryption password and not a
		// default value. An unsaved or unreadable value comes back empty, fails to parse and leads
		// to the default branch.
		if(int.TryParse(SecurePlayerPrefs.GetString("language", "password"), out val))
		{ 
			Debug.Log("Language to load:" + (SystemLanguage)val);
			currentLanguage = (SystemLanguage)val; 
		}
		else {
			Debug.Log("No language saved, loading default");
			currentLanguage = Application.systemLanguage;    
			
			// A recognised config "lang" code overrides the system language. Any other value keeps
			// the system language, which is then checked below.
			if(Singleton<ConfigManager>.Instance.getConfig("lang").Equals("en")) {currentLanguage = SystemLanguage.English;}
			else if(Singleton<ConfigManager>.Instance.getConfig("lang").Equals("es")) {currentLanguage = SystemLanguage.Spanish;}
			else if(Singleton<ConfigManager>.Instance.getConfig("lang").Equals("it")) {currentLanguage = SystemLanguage.Italian;}
			else if(Singleton<ConfigManager>.Instance.getConfig("lang").Equals("fr")) {currentLanguage = SystemLanguage.French;}
			else if(Singleton<ConfigManager>.Instance.getConfig("lang").Equals("pt")) {currentLanguage = SystemLanguage.Portuguese;}
			else if(Singleton<ConfigManager>.Instance.getConfig("lang").Equals("zh")) {currentLanguage = SystemLanguage.Chinese;}
			else if(Singleton<ConfigManager>.Instance.getConfig("lang").Equals("jp")) {currentLanguage = SystemLanguage.Japanese;}
			else if(Singleton<ConfigManager>.Instance.getConfig("lang").Equals("de")) {currentLanguage = SystemLanguage.German;}
			
			if( currentLanguage == SystemLanguage.English ||
			    currentLanguage == SystemLanguage.Spanish ||   
			    currentLanguage == SystemLanguage.Italian ||
			    currentLanguage == SystemLanguage.French ||
                            currentLanguage == SystemLanguage.Portuguese ||
			    currentLanguage == SystemLanguage.Chinese ||
			    currentLanguage == SystemLanguage.Japanese ||
			    currentLanguage == SystemLanguage.German
            ){
					Debug.Log("Valid language");
			}
			else if( currentLanguage == SystemLanguage.Catalan)
			{	Debug.Log("Catalan => Spanish");
				currentLanguage = SystemLanguage.Spanish;  
			}
			else {
				Debug.Log("Unknow language: Switching to default: English");
				currentLanguage = SystemLanguage.English;
			}
			
			// Saved as the enum's integer, so later launches take the first branch and skip this
			// detection.
			SecurePlayerPrefs.SetString("language", ((int)currentLanguage).ToString(), "password");
		}
		// The pending choice starts equal to the active one, so confirmChangeLang does nothing
		// until changeLang has moved it.
		tmpLanguage = currentLanguage;
	}

	public void Awake ()
	{
		Debug.Log ("LocaleManager Init");
		translations = new Dictionary<string, string>();  
		reloadLocal();
		reload();
		Debug.Log ("LocaleManager Initialized");
	}
	
	//Read Localization Strings from file
	private void readStrings(string data)
	{
		StringReader strReader = null;
		strReader = new StringReader (data);

		if (strReader == null) {
			Debug.Log ("Locale data not found or not readable");
		} else {
			string line;
			// Read each line from the file and parse it
			while ((line = strReader.ReadLine()) != null) {
				// Empty lines or comments are omitted
				string trimmedLine = line.Trim();
				// Each line is split at its first '=', so a value may itself contain '='. Lines
				// without '=' are skipped.
				if (trimmedLine.Length > 0 && !trimmedLine.StartsWith("#")) {
					
					int index = trimmedLine.IndexOf('=');
					if (index != -1) {
						
						string key = normaliceString(trimmedLine.Substring(0, index));
						string value = trimmedLine.Substring(index + 1).Trim();
						value = value.Replace("newLine ", "\n");
						// A later duplicate key overwrites an earlier one. This is how the file
						// loaded by reload replaces what reloadLocal loaded.
						translations[key] = value;
					}
				}
			}
		}
	}

    /// <summary>
    /// Trims and lowercases the key, strips characters outside the allowed set, then turns spaces
    /// into underscores. For example, "Menu About" becomes "menu_about".
    /// </summary>
    private string normaliceString(string key)
    {
        //The string has problems lower case español
        string normalice = Regex.Replace(key.Trim().ToLower(), @"[^A-Za-z 0-9 \.,\?""!@#\$%\^&\*\(\)-_=\+;:<>\/\\\|\}\{\[\]`~]*", String.Empty);
        return Regex.Replace(normalice, " ", "_");
    }

	//get localized string from key
	public string getString(string key) {
		string idString = normaliceString(key);
		if (translations.ContainsKey(idString)) {
			return translations[idString];
		} else {
			// A missing key does not throw. It returns a marked string, so the gap shows on
			// screen.
			return ("UNDEF_STRING: " + idString);
		}
	}

	
	public void reloadLocal() {
		string file = "strings/";
       		// Resources.Load takes a path without an extension, for example "strings/es".
       		file += filenameLang(currentLanguage);

        	TextAsset lang = (TextAsset)Resources.Load(file, typeof(TextAsset));
		readStrings(lang.text);
	}

	public void reload() {
		string file = "l/";
        // A path inside the downloaded files, for example "l/de.bytes".
        file += filenameLang(currentLanguage);
        file += ".bytes";

		readStrings(Singleton<ResourceManager>.Instance.getTextFile(file));
	}

	private string filenameLang(SystemLanguage sl)
	{
		string prefix = string.Empty;
		switch(sl) {
		 	case SystemLanguage.Spanish: prefix += "es"; break;
		 	case SystemLanguage.Italian: prefix += "it"; break;
		 	case SystemLanguage.French: prefix += "fr"; break;
			case SystemLanguage.Portuguese: prefix += "pt"; break;	
		 	case SystemLanguage.Chinese: prefix += "zh"; break;
		 	case SystemLanguage.Japanese: prefix += "jp"; break;
		 	case SystemLanguage.German: prefix += "de"; break;
		 	case SystemLanguage.English:
		 	// English and every language without its own case map to "en".
		 	default: prefix += "en"; break;
		}
		return prefix;
	}

	/// <summary>
	/// Returns the key of the button label for the active language. Italian uses the "language_"
	/// prefix, Chinese uses the suffix "cn", and all others use "lenguage_" with their file code.
	/// </summary>
	public string getLang() {
		if(currentLanguage == SystemLanguage.Italian)
		{
			return "language_button_" + filenameLang(currentLanguage);
		}
		else if(currentLanguage == SystemLanguage.Chinese)
		{
			return "lenguage_button_cn";
		}
		else
		{
			return "lenguage_button_" + filenameLang(currentLanguage);
		}
	}

	/// <summary>
	/// Moves the pending language one step through English, Spanish, Italian, French, Portuguese,
	/// Chinese, Japanese, German and back to English. It returns that language's button key.
	/// Nothing is loaded until confirmChangeLang.
	/// </summary>
	public string changeLang() {
		if(tmpLanguage == SystemLanguage.English)
		{
			tmpLanguage = SystemLanguage.Spanish;
			return "lenguage_button_" + filenameLang(tmpLanguage);
		}
		else if(tmpLanguage == SystemLanguage.Spanish)
		{
			tmpLanguage = SystemLanguage.Italian;
			return "language_button_" + filenameLang(tmpLanguage);
		}
		else if(tmpLanguage == SystemLanguage.Italian)
		{
			tmpLanguage = SystemLanguage.French;
			return "lenguage_button_" + filenameLang(tmpLanguage);
		}
		else if(tmpLanguage == SystemLanguage.French)
		{
			tmpLanguage = SystemLanguage.Portuguese;
			return "lenguage_button_" + filenameLang(tmpLanguage);
		}
		else if(tmpLanguage == SystemLanguage.Portuguese)
		{
			tmpLanguage = SystemLanguage.Chinese;
			return "lenguage_button_cn";
		}
		else if(tmpLanguage == SystemLanguage.Chinese)
		{
			tmpLanguage = SystemLanguage.Japanese;
			return "lenguage_button_" + filenameLang(tmpLanguage);
		}
		else if(tmpLanguage == SystemLanguage.Japanese)
		{
			tmpLanguage = SystemLanguage.German;
			return "lenguage_button_" + filenameLang(tmpLanguage);
		}
		else if(tmpLanguage == SystemLanguage.German)
		{
			tmpLanguage = SystemLanguage.English;
			return "lenguage_button_" + filenameLang(tmpLanguage);
		}
		else
		{
			Debug.LogError("No puede ser este idioma " + tmpLanguage);
			tmpLanguage = SystemLanguage.English;
			return "lenguage_button_" + filenameLang(tmpLanguage);
		}
	}

	/// <summary>
	/// Runs only when the choice differs. It saves the choice, loads the bundled and downloaded
	/// strings afresh as Awake does and reloads the current scene, except ExpScreen, so labels are
	/// rebuilt.
	/// </summary>
	public void confirmChangeLang() {
		if(tmpLanguage != currentLanguage)
		{
			Debug.Log("Changing language to " + tmpLanguage);
			currentLanguage = tmpLanguage;
			SecurePlayerPrefs.SetString("language", ((int)currentLanguage).ToString(), "password");
			// Clearing first drops keys that exist only in the old language's files. Otherwise
			// they would survive the reload.
			translations.Clear();
			reloadLocal();
			reload();
			if(Application.loadedLevelName != "ExpScreen") {
				Singleton<Server_api>.Instance.cargaScena(Application.loadedLevelName, false);}
			
		}
	}
}
