using UnityEngine;
using System;
using System.Collections.Generic;

//esta clase se usa para bookmarkear las runas que no se han traducido y por lo tanto se tiene que mostrar en tienda como nuevas
public static class NewRunemalsPlayerPrefs {
	/// <summary>
	/// Holds comma-separated ids; add leaves a trailing comma, e.g. "12,40,".
	/// </summary>
	static string key = "newRunemals";
	
	/// <summary>
	/// add the specified newRunemal.
	/// </summary>
	public static void add(int User_runemal_id){
		// Duplicates are not checked, so an id can appear twice.
		if(PlayerPrefs.HasKey(key)){
			string newRunemalsText = PlayerPrefs.GetString(key);
			newRunemalsText = newRunemalsText + User_runemal_id + ",";
			PlayerPrefs.SetString(key, newRunemalsText);
		}else{
			PlayerPrefs.SetString(key, User_runemal_id + ",");
		}
	}
	
	public static bool isNew(int User_runemal_id){
		bool result = false;
		if(PlayerPrefs.HasKey(key)){
			string newRunemalsText = PlayerPrefs.GetString(key);
			// The trailing comma yields an empty entry, which never equals an id.
			string[] newRunemals = newRunemalsText.Split(',');
			for(int i=0; i<newRunemals.Length; i++){
				if(newRunemals[i] == User_runemal_id.ToString()){
					result = true;
				}
			}
		}
		return result;
	}
	
	public static void delete(int User_runemal_id){
		if(PlayerPrefs.HasKey(key)){
			string newRunemalsText = PlayerPrefs.GetString(key);
			string[] arrayText = newRunemalsText.Split(',');
			System.Collections.Generic.List<string> listNewRunemals = new System.Collections.Generic.List<string>(arrayText);
			// Removes every copy of the id and the empty entries, then saves with the trailing
			// comma that add appends after, e.g. "12,40,7," minus 40 gives "12,7,".
			listNewRunemals.RemoveAll(x => x == User_runemal_id.ToString());
			listNewRunemals.RemoveAll(x => x == string.Empty);
			string newRunemalsTextToSave = string.Empty;
			if(listNewRunemals.Count>0){
				newRunemalsTextToSave = listNewRunemals[0];
				for(int i=1; i<listNewRunemals.Count;i++){
					newRunemalsTextToSave += "," + listNewRunemals[i];
				}
				newRunemalsTextToSave += ",";
			}
			// An empty list saves an empty string, so the key still exists.
			PlayerPrefs.SetString(key, newRunemalsTextToSave);
		}
	}
}
