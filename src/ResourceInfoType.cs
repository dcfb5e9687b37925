/*
 * Holds the details of one resource file: its path, a type code, an MD5 string, and flags for
 * downloaded, loaded and bundled with the app. The members are plain get and set pairs. The only
 * logic is in setType, which turns a short code into an enum value.
 */
using System;
using UnityEngine;

public class ResourceInfoType {
	
	public enum TipoFichero {
		OTRO, 
		IMAGEN_PNG,
		IMAGEN_JPG,
		BUNDLE_ATLAS,
		BUNDLE_MEMORIA,
		BUNDLE_DINAMICO,
		AUDIO_WAV,
		AUDIO_OGG,
		AUDIO_AAC,
		LANG_STRINGS,
		NORMAL
	};
	
	string file;
	TipoFichero type;
	string md5;
	bool downloaded;
	bool loaded;
	bool appfile;
	
	public ResourceInfoType () {
		downloaded = false;
		loaded = false;
		appfile = false;
		file = string.Empty;
		type = TipoFichero.OTRO;
		// This is not a 32-character hex digest, so it cannot equal a real MD5 until setMd5
		// replaces it.
		md5 = "-1-1-1-1-1";
	}
	
	/// <summary>
	/// An entry "FICHERO|BUNDLE <file> ..." of the file list bundled with the app.
	/// </summary>
	public ResourceInfoType (string[] partes, TipoFichero t) : this () {
		file = partes[1];
		type = t;
		appfile = true;
	}
	
	public void setFile (string f) {
		file = f;
	}
	
	public string getFile () {
		return file;
	}
	
	/// <summary>
	/// Maps "p", "j", "ba", "b", "bd", "aw", "ao", "aa" and "ls" to their types. Every other code,
	/// including an empty one, becomes OTRO. This method never produces NORMAL.
	/// </summary>
	public void setType (string t) {
		
		if (t.Equals ("p")) type = TipoFichero.IMAGEN_PNG;
		else if (t.Equals ("j")) type = TipoFichero.IMAGEN_JPG;
		else if (t.Equals ("ba")) type = TipoFichero.BUNDLE_ATLAS;
		else if (t.Equals ("b")) type = TipoFichero.BUNDLE_MEMORIA;
		else if (t.Equals ("bd")) type = TipoFichero.BUNDLE_DINAMICO;
		else if (t.Equals ("aw")) type = TipoFichero.AUDIO_WAV;
		else if (t.Equals ("ao")) type = TipoFichero.AUDIO_OGG;
		else if (t.Equals ("aa")) type = TipoFichero.AUDIO_AAC;
		else if (t.Equals ("ls")) type = TipoFichero.LANG_STRINGS;
		else type = TipoFichero.OTRO;
	}
	
	public TipoFichero getType () {
		return type;
	}
	
	public void setMd5 (string mn) {
		md5 = mn;
	}
	
	public string getMd5 () {
		return md5;
	}
	
	public void setDownloaded (bool b) {
		downloaded = b;
	}
	
	public bool getDownloaded () {
		return downloaded;
	}
	
	public void setLoaded (bool b) {
		loaded = b;
	}
	
	public bool getLoaded () {
		return loaded;
	}
	
	public void setAppFile (bool b) {
		appfile = b;
	}
	
	public bool getAppFile () {
		return appfile;
	}
}
