/*
 * Loads game images, text, sounds and atlas bundles, either from assets built into the app under a
 * "local/" prefix or from files in the persistent data folder, and runs descifra on the stored
 * bytes before using them. Awake detects the platform and picks the SD or HD image set, and that
 * "HD/" or "SD/" prefix leads every image path. LoadGame reads a config file to find a manifest
 * and records each FICHERO or BUNDLE entry in filesToLoad. It then loads each entry in turn into
 * resourceFiles, whose app-file flags later decide whether an image, text or sound is built in or
 * downloaded. Textures are cached by path in cargados until clearCacheTextures.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;

public class ResourceManager : Singleton<ResourceManager>
{
	public enum PlatformType{
		UNKNOWN = 0,
		ANDROID = 1,
		IOS = 2,
		MAC = 3,
		WIN = 4
	}
	
	public enum PlatformVersion{
		UNKOWN = 0,
		SD = 1,
		HD = 2
	}
	
	public enum RunemalImageType{
		PORTRAIT = 0,
		LARGE = 1,
		INFO = 2
	}
	
	/// <summary>
	/// Stays UNKNOWN, the enum's zero, when detectPlatform meets a player it does not list.
	/// </summary>
	private PlatformType platform;
	/// <summary>
	/// Set once by detectVersion in Awake; it decides whether image paths get the "HD/" or "SD/"
	/// prefix.
	/// </summary>
	private PlatformVersion version;
	
	/// <summary>
	/// Resources that finished loading, keyed by lowercased path; an entry's getAppFile flag routes
	/// image, text and sound lookups to built-in assets instead of the data folder.
	/// </summary>
	private Dictionary<string,ResourceInfoType> resourceFiles = new Dictionary<string, ResourceInfoType>();
	/// <summary>
	/// Manifest entries read by LoadGame, keyed by lowercased file name; LoadData checks this map
	/// because a bundle is read before it is added to resourceFiles.
	/// </summary>
	private Dictionary<string,ResourceInfoType> filesToLoad = new Dictionary<string, ResourceInfoType>();
	/// <summary>
	/// One texture cache for built-in and downloaded images, keyed by the lowercased "hd/..." or
	/// "sd/..." path.
	/// </summary>
	private Dictionary<string,Texture2D> cargados = new Dictionary<string, Texture2D>();
	private List<UIAtlas> atlasCargados = new List<UIAtlas>();
	/// <summary>
	/// Set at the end of Awake; LoadGameAndWait checks it before LoadGame runs.
	/// </summary>
	private bool initialized = false;
	private static string imageError = "notfound.bytes";
	
	protected ResourceManager(){
	}
	
	/// <summary>
	/// Platform and version must be known before any image is requested, because every image path
	/// starts with the HD/SD prefix.
	/// </summary>
	public void Awake(){
		detectPlatform();
		detectVersion();
		initialized = true;
	}
	
	/// <summary>
	/// Example: runemal 7 with LARGE builds "Runemals/007/L.bytes". "D3" pads to three digits, so
	/// 1234 stays "1234". Only LARGE images get mipmaps.
	/// </summary>
	public void setRunemalImage(UITexture textura,int runemal,RunemalImageType type){
		string fileName = string.Empty;
		
		fileName += "Runemals/";
		fileName += runemal.ToString("D3")+"/";
		
		if(type == RunemalImageType.PORTRAIT){
			fileName += "P";
		}
		else if(type == RunemalImageType.LARGE){
			fileName += "L";
		}
		else if(type == RunemalImageType.INFO){
			fileName += "I";
		}
		else{
			// Reached only for a value outside the three listed ones, which gets no image.
			Debug.LogError("No puede ser");
			return;
		}
		
		fileName += ".bytes";
		
		setImageWithMipMap(textura,fileName,type == RunemalImageType.LARGE);
	}	
	
	/// <summary>
	/// Example: quest 12 with file "intro" asks for "Story/012/intro.bytes".
	/// </summary>
	public void setQuestImage(UITexture textura,int quest,string file){
		string fileName = string.Empty;
		
		fileName += "Story/";
		fileName += quest.ToString("D3")+"/";
		fileName += file;
		fileName += ".bytes";
		
		setImage(textura,fileName);
	}
	
	public void setImage(UITexture textura,string file){
		setImageWithMipMap(textura,file,false);
	}
	
	/// <summary>
	/// Example: HD with "Runemals/007/L.bytes" gives "hd/runemals/007/l.bytes". The whole path is
	/// lowercased, so callers may use any case. A file counts as built in only if it is in
	/// resourceFiles with its app-file flag set; anything else, including any request made before
	/// LoadGame has loaded it, goes to the data folder.
	/// </summary>
	private void setImageWithMipMap(UITexture textura,string file,bool withmipmap){
		string fileName = string.Empty;
		
		if(version == PlatformVersion.HD){
			fileName += "HD/";
		}
		else{
			fileName += "SD/";
		}
		
		fileName += file;
		fileName = fileName.ToLower();
		
		if(resourceFiles.ContainsKey(fileName) && resourceFiles[fileName].getAppFile()){
			setImageWithMipMapLocal(textura,fileName,withmipmap);
		}
		else{
			setImageWithMipMapServer(textura,fileName,withmipmap);
		}
	}
	
	/// <summary>
	/// A cached texture is reused before anything is loaded, so a changed asset is not seen until
	/// clearCacheTextures.
	/// </summary>
	private void setImageWithMipMapLocal(UITexture textura,string file,bool withmipmap){
		string local = "local/"+file;
		
		Texture2D cargado;
		if(cargados.TryGetValue(file,out cargado)){
			textura.mainTexture = cargado;
			return;
		}
		
		// Resources.Load takes paths without an extension: "local/hd/runemals/007/l.bytes" becomes
		// "local/hd/runemals/007/l".
		int pos = local.LastIndexOf(".");
		if(pos >= 0){
			local = local.Substring(0,pos);
		}
		
		TextAsset a = Resources.Load(local.ToLower(),typeof(TextAsset)) as TextAsset;
		byte[] data = a.bytes;
		descifra(ref data);
		
		// The widget's size is only the starting size, because LoadImage resizes the texture to
		// the decoded image. Clamp stops edge pixels from sampling the opposite edge.
		cargado = new Texture2D(textura.width,textura.height,TextureFormat.ARGB32, withmipmap);
		cargado.wrapMode = TextureWrapMode.Clamp;
		cargado.LoadImage(data);
		cargados[file] = cargado;
		
		textura.mainTexture = cargado;
	}
	
	/// <summary>
	/// When the file has not been downloaded, the error image from the same HD/SD folder is shown
	/// instead. It is cached under the requested name, so it keeps being shown until
	/// clearCacheTextures, even after the file arrives.
	/// </summary>
	private void setImageWithMipMapServer(UITexture textura,string file,bool withmipmap){		
		string pathFichero = Application.persistentDataPath+DownloaderScript.datafolder+file;
		
		if(!File.Exists(pathFichero)){
			pathFichero = string.Empty;		
		
			if(version == PlatformVersion.HD){
				pathFichero += "HD/";
			}
			else{
				pathFichero += "SD/";
			}			
			
			pathFichero += imageError;
			pathFichero = pathFichero.ToLower();
			
			pathFichero = Application.persistentDataPath+DownloaderScript.datafolder+pathFichero;			
		}
		
		Texture2D cargado;
		if(cargados.TryGetValue(file,out cargado)){
			textura.mainTexture = cargado;
			return;
		}
		
		byte[] data = System.IO.File.ReadAllBytes(pathFichero);
		descifra(ref data);

		cargado = new Texture2D(textura.width,textura.height,TextureFormat.ARGB32, withmipmap);
		cargado.wrapMode = TextureWrapMode.Clamp;
		cargado.LoadImage(data);
		cargados[file] = cargado;
		
		textura.mainTexture = cargado;
	}
	
	/// <summary>
	/// Only drops the cache's references; textures already on widgets stay, and the next request
	/// for each path loads it again.
	/// </summary>
	public void clearCacheTextures(){
		cargados.Clear();
	}
	
	/// <summary>
	/// XORs every byte in place with one constant. Running it twice gives back the input, and every
	/// loader here runs it once on the stored bytes.
	/// </summary>
	private void descifra(ref byte[] data){ 
		for(int i=0;i < data.Length;i++){
			data[i] = (byte)(data[i] ^ 165);
		}
	}
	
	private void detectPlatform(){
		// The OSX and Windows web players count as MAC and WIN.
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer){
			platform = PlatformType.MAC;
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer){
			platform = PlatformType.WIN;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
			platform = PlatformType.IOS;
		}
		else if(Application.platform == RuntimePlatform.Android){
			platform = PlatformType.ANDROID;
		}
		else{
			Debug.Log("Player unknow ");
		}
	}
	
	public PlatformType getPlatform(){
		return platform;
	}
	
	/// <summary>
	/// Picks whichever reference area, 1024x768 or 2048x1536, is closer to the screen's pixel
	/// count, and ties go to HD. Example: 1920x1080 is 2,073,600 pixels, which is 1,287,168 from SD
	/// and 1,072,128 from HD, so the result is HD. The switch point is 1,966,080 pixels.
	/// </summary>
	private void detectVersion(){
		int ancho = Screen.currentResolution.width;
		int alto = Screen.currentResolution.height;
		
		int superficie = ancho*alto;

		
		int diferenciaSD = superficie-1024*768;
		int diferenciaHD = superficie-2048*1536;
		
		if(diferenciaSD < 0){
			diferenciaSD = -diferenciaSD;
		}
		
		if(diferenciaHD < 0){
			diferenciaHD = -diferenciaHD;
		}
		
		if(diferenciaSD < diferenciaHD){
			Debug.Log("Version SD");
			version = PlatformVersion.SD;			
		}
		else{
			Debug.Log("Version HD");
			version = PlatformVersion.HD;			
		}
	}
	
	public PlatformVersion getVersion(){
		return version;
	}
	
	public string getPlatformString()
	{		
		// Reads the platform through the singleton instance rather than through this object's own
		// field.
		switch(Singleton<ResourceManager>.Instance.getPlatform()){
			case PlatformType.ANDROID:
				return "android";
			case PlatformType.IOS:
				return "ios";
			case PlatformType.MAC:
				return "mac";
			case PlatformType.WIN:
				return "win";
			default:
				return "unknown";
		}
	}
	
	public void LoadGameStatic(){
		StartCoroutine(LoadGameAndWait());
	}
	
	/// <summary>
	/// Holds LoadGame back until Awake has set initialized.
	/// </summary>
	private IEnumerator LoadGameAndWait(){
		do{
		}while(!initialized);
		
		yield return StartCoroutine(LoadGame());
	}
	
	/// <summary>
	/// Works in two passes. The built-in config file only names the manifest through its last
	/// CONFIG line, and ruta keeps the config path if there is none. The manifest's FICHERO and
	/// BUNDLE lines then fill filesToLoad, and a repeated file replaces the earlier entry. Lines
	/// starting with "#" are skipped, and fields are split on single spaces with the tag first.
	/// </summary>
	public IEnumerator LoadGame(){
		string ruta = "local/vallalia-config.txt";
		string contenido = getTextFileLocal(ruta);
		System.IO.StringReader lector = new System.IO.StringReader(contenido); 
		
		string line;
		while((line = lector.ReadLine()) != null){
			if(!line.StartsWith("#")){
				string[] partes = line.Split(' ');
				if(partes[0] == "CONFIG"){
					ruta = partes[1];
				}
			}
		}
		
		contenido = getTextFileLocal(ruta);
		lector = new System.IO.StringReader(contenido); 
		
		ResourceInfoType rit;
		while((line = lector.ReadLine()) != null){
			if(!line.StartsWith("#")){
				string[] partes = line.Split(' ');
				if(partes[0] == "CONFIG"){
					ruta = partes[1];
				}
				else if(partes[0] == "FICHERO"){
					rit = new ResourceInfoType(partes,ResourceInfoType.TipoFichero.NORMAL);
					
					filesToLoad[rit.getFile().ToLower()] = rit;
				}
				else if(partes[0] == "BUNDLE"){
					rit = new ResourceInfoType(partes,ResourceInfoType.TipoFichero.BUNDLE_MEMORIA);
					
					filesToLoad[rit.getFile().ToLower()] = rit;
				}
			}
		}
		
		// Resources load one after another, each waiting for the previous coroutine to finish.
		foreach(KeyValuePair<string,ResourceInfoType> par in filesToLoad){
			yield return StartCoroutine(LoadResource(par.Key,par.Value));
		}
	}

	/// <summary>
	/// A key already in resourceFiles is removed first and then loaded again by the recursive call,
	/// which takes the new-entry branch; this keeps resourceFiles.Add from meeting a duplicate key.
	/// </summary>
	IEnumerator LoadResource(string key,ResourceInfoType rit){
		if(resourceFiles.ContainsKey(key)){
			if(resourceFiles[key].getLoaded() && rit.getMd5() != resourceFiles[key].getMd5()){
				yield return StartCoroutine(FreeResource(key));							
				yield return StartCoroutine(LoadResource(key,rit));				
			}else{				
				yield return StartCoroutine(FreeResource(key));							
				yield return StartCoroutine(LoadResource(key,rit));				
			}
		}
		else{			
			yield return StartCoroutine(LoadResourceMem(key,rit));			
		}		
	}
	
	IEnumerator FreeResource(string key){
		resourceFiles.Remove(key);
		
		yield return null;
	}
	
	/// <summary>
	/// Only BUNDLE_ATLAS entries do work here. Every other type, including the NORMAL and
	/// BUNDLE_MEMORIA entries that LoadGame creates, is just marked loaded and recorded.
	/// </summary>
	IEnumerator LoadResourceMem(string key,ResourceInfoType rit){
		switch(rit.getType()){
			case ResourceInfoType.TipoFichero.BUNDLE_ATLAS:
				byte[] data = LoadData(key);
				
				AssetBundleCreateRequest aBundle = AssetBundle.CreateFromMemory(data);
				yield return aBundle;
			
				AssetBundle bundle = aBundle.assetBundle;
				UnityEngine.Object[] objectsInBundle = bundle.LoadAll();
				
				// Example: "hd/atlas_ui.unity3d" gives "atlas_ui", then "ui", then
				// "atlasreferences/ui_link". With no "_", IndexOf returns -1 and the whole name is
				// kept.
				string reference = Path.GetFileNameWithoutExtension(key);
				reference = reference.Substring(reference.IndexOf("_")+1);
				string atlasname = "atlasreferences/"+reference+"_link";
				
				UIAtlas ReferenceAtlas = Resources.Load(atlasname,typeof(UIAtlas)) as UIAtlas;
				UIAtlas ReplacementAtlas = null;
				// The first GameObject in the bundle supplies the atlas component, and the
				// reference atlas is pointed at it so widgets using the reference draw from the
				// bundle.
				for (int i = 0; i < objectsInBundle.Length; ++i)
				{
					if(objectsInBundle[i] is GameObject){
						GameObject gameObjectWithAtlas = (GameObject) objectsInBundle[i];
						ReplacementAtlas = gameObjectWithAtlas.GetComponent<UIAtlas>();
						atlasCargados.Add(ReferenceAtlas);
						break;
					}
				}	
				
				ReferenceAtlas.replacement = ReplacementAtlas;
				// Unload(false) frees the bundle but keeps the objects already loaded from it,
				// which the replacement atlas still uses.
				bundle.Unload(false);
				GC.Collect();
				break;
			case ResourceInfoType.TipoFichero.BUNDLE_DINAMICO:
				break;
			case ResourceInfoType.TipoFichero.BUNDLE_MEMORIA:
				break;			
		}		
		
		rit.setLoaded(true);
		resourceFiles.Add(key,rit);
	}
	
	/// <summary>
	/// The app-file flag is taken from filesToLoad, because the bundle is not in resourceFiles yet.
	/// The local path is not lowercased here; keys arrive lowercased from LoadGame. Returns null
	/// when a downloaded file is missing.
	/// </summary>
	private byte[] LoadData(string file){
		byte[] data;
		
		if(filesToLoad.ContainsKey(file) && filesToLoad[file].getAppFile()){
			string local = "local/"+file;
			
			int pos = local.LastIndexOf(".");
			if(pos >= 0){
				local = local.Substring(0,pos);
			}
			
			TextAsset a = Resources.Load(local,typeof(TextAsset)) as TextAsset;
			data = a.bytes;
			descifra(ref data);			
		}
		else{
			string pathFichero = file;
			
			pathFichero = pathFichero.ToLower();
			
			pathFichero = Application.persistentDataPath+DownloaderScript.datafolder+pathFichero;			
			
			if(File.Exists(pathFichero)){
				data = System.IO.File.ReadAllBytes(pathFichero);
				descifra(ref data);
			}
			else{
				return null;
			}
		}
		
		return data;		
	}
	
	/// <summary>
	/// Same routing as images, but the path gets no HD/SD prefix. A missing built-in file is logged
	/// and returns an empty string, and a missing downloaded file returns an empty string too.
	/// </summary>
	public string getTextFile(string file){
		if(resourceFiles.ContainsKey(file.ToLower()) && resourceFiles[file.ToLower()].getAppFile()){
			return getTextFileLocal(file);
		}
		else{
			return getTextFileServer(file);
		}		
	}
	
	public string getTextFileLocal(string file){
		string local = "local/"+file;
		
		int pos = local.LastIndexOf(".");
		if(pos >= 0){
			local = local.Substring(0,pos);
		}
		
		local = local.ToLower();
		
		TextAsset a = Resources.Load(local,typeof(TextAsset)) as TextAsset;
		
		if(a != null){
			byte[] data = a.bytes;
			
			descifra(ref data);
			
			return System.Text.Encoding.UTF8.GetString(data);
		}
		else{
			Debug.LogError("Cannot open file: "+file);
			return string.Empty;
		}		
	}
	
	public string getTextFileServer(string file){
		string fileName = string.Empty;
		
		fileName += file;
		fileName = fileName.ToLower();
		
		fileName = Application.persistentDataPath+DownloaderScript.datafolder+fileName;
		
		if(File.Exists(fileName)){
			byte[] data = System.IO.File.ReadAllBytes(fileName);
			descifra(ref data);
			return System.Text.Encoding.UTF8.GetString(data);
		}
		
		return string.Empty;
	}
	
	public bool isAppFile(string file){
		if(resourceFiles.ContainsKey(file.ToLower()) && resourceFiles[file.ToLower()].getAppFile()){
			return true;
		}
		else{
			return false;
		}
	}
	
	/// <summary>
	/// Only built-in sounds are served; any other file returns null.
	/// </summary>
	public AudioClip getSound(string file){
		if(resourceFiles.ContainsKey(file.ToLower()) && resourceFiles[file.ToLower()].getAppFile()){
			return getSoundApp(file);
		}
		else{
			return null;
		}		
	}
	
	private AudioClip getSoundApp(string file){
		string local = "local/"+file;
		
		int pos = local.LastIndexOf(".");
		if(pos >= 0){
			local = local.Substring(0,pos);
		}
		
		local = local.ToLower();
		
		return Resources.Load(local,typeof(AudioClip)) as AudioClip;
	}
}
