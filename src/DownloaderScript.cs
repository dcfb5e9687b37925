/*
 * Brings the game's asset files under Application.persistentDataPath/data/ up to date with a
 * server, then hands over to the Loader scene. siguientePaso is a state machine: each step does
 * its work, often in a coroutine, and then calls siguientePaso with the next step. The running
 * order is INIT, local build read, client version check, server URL, server build download,
 * comparison, remote file list, files shipped in the app, files already on disk, downloads,
 * md5check file, and finally the Loader scene. The steps share state through fields: the two build
 * strings, the list name, remoteFiles (what to fetch) and correctMd5 (hashes already trusted).
 * Single downloads report through isCurrentFileDownloading and currentFileDownloadedStatus, which
 * the waiting coroutine polls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using BestHTTP;

public class DownloaderScript : MonoBehaviour
{
	/// <summary>
	/// Tip keys run from dwl_3 to dwl_5 inclusive; changeTip wraps back to the minimum after the
	/// maximum.
	/// </summary>
	private const int minIndexTip = 3;
	private const int maxIndexTip = 5;
	/// <summary>
	/// One mebibyte: the streaming fragment size, and the span of each ranged request in resumable
	/// mode.
	/// </summary>
	private const int ChunkSize = 1048576;

	public UIBasicSprite progressbar;
	public UILabel progresspercent;
	public UILabel progressfiles;
	public UILabel title;
	public UILabel tip;
	public UILabel warning;


	// Url de los servidores que sirven assets
	string serverURL = string.Empty;
	// Build que estoy bajando
	string buildBajada = string.Empty;
	// Build que tengo ahora mismo
	string buildActual = string.Empty;
	// Fichero que completo que contiene la lista de ficheros a bajar
	string fileFiles = string.Empty;
	/// <summary>
	/// True when the config downloadtype is "range"; bajaFicheroAsync then takes the resumable,
	/// chunked path instead of a single streamed GET.
	/// </summary>
	private bool conresumen;
	/// <summary>
	/// Entries not yet flagged downloaded when bajarFicheros starts; the denominator of the
	/// progress bar.
	/// </summary>
	private int numeroFicheros;
	private int ficheroActual;
	private int porcentaje;
	private BajarFicherosEstado estadoFicheros;
	/// <summary>
	/// Keyed by relative path from the downloaded list; the downloaded flag on each entry decides
	/// what still has to be fetched and what goes into md5check.
	/// </summary>
	private Dictionary<string, ResourceInfoType> remoteFiles;
	/// <summary>
	/// Path to hash pairs taken from the app's bundled list and from the previous md5check;
	/// procesarFicherosLocal uses them to accept a kept file without hashing it.
	/// </summary>
	private Dictionary<string, string> correctMd5;
	/// <summary>
	/// Open only during a non-resumable download; OnfragmentDownloaded writes into it and
	/// bajaFicheroAsyncNoResum closes it.
	/// </summary>
	private FileStream outStream;
	/// <summary>
	/// Full local path that the resumable download appends to; shared with the HEAD callback and
	/// DownloadCallback.
	/// </summary>
	private string currentFileDownload;
	/// <summary>
	/// Polled every 0.2 seconds by the download coroutines; the callbacks clear it on completion
	/// and on every kind of stop.
	/// </summary>
	private bool isCurrentFileDownloading;
	/// <summary>
	/// Result of the last single-file download, read by the caller once bajaFichero or
	/// bajaFicheroAsync returns.
	/// </summary>
	private bool currentFileDownloadedStatus;

	/// <summary>
	/// The numbers in the comments are enum positions, not the running order: MIRAR_SERVER_URL runs
	/// after MIRAR_VERSION_CLIENTE.
	/// </summary>
	public enum PasosLoading
	{
		INIT,					
		MIRAR_SERVER_URL,       //1
		GET_BUILD_BAJADA,       //2
		MIRAR_VERSION_CLIENTE,  //3 
		BAJAR_BUILD_VERSION,    //4
		COMPARAR_BUILD_VERSION, //5
		BAJAR_LISTA_FICHEROS_REMOTOS, //6
		PROCESAR_FICHEROS_APP,	//7
		PROCESAR_FICHEROS_LOCAL,//8
		BAJAR_FICHEROS_REMOTOS, //9
		CREAR_FICHERO_MD5,		//10
		ERROR_CONEXION,			//11
		ERROR_GENERICO,			//12
		TODO_OK,				//13
		ETC,
	}
	private enum BajarFicherosEstado
	{
		BAJANDO,
		ERROR_BAJANDO,
		TODO_BAJADO
	};

	/// <summary>
	/// Every local path in this class is built by plain concatenation of persistentDataPath, this
	/// value and a relative name, so the leading and trailing slashes matter.
	/// </summary>
	public static String datafolder = "/data/";

	/// <summary>
	/// Resets the UI and shared dictionaries before Start begins the steps. The first tip, dwl_3,
	/// is shown before changeTip starts cycling.
	/// </summary>
	void Awake()
	{
		Singleton<Server_api>.Instance.cleanPirate();
		remoteFiles = new Dictionary<string, ResourceInfoType>();
		correctMd5 = new Dictionary<string, string>();
		this.progressbar.fillAmount = 0.0f;
		this.progresspercent.text = string.Empty;
		this.progressfiles.text = string.Empty;
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NEVER_SLEEP;

		if (Singleton<ConfigManager>.Instance.getConfig ("resources").Equals ("local")) {
			Singleton<Server_api> .Instance.cargaScena("Loader", false);
		}
		Singleton<AudioManager>.Instance.Start();
		avisadoDescarga = false;
		warning.text = Singleton<LocaleManager>.Instance.getString("dwl_2");
		warning.alpha = 0f;
		title.text = Singleton<LocaleManager>.Instance.getString("dwl_0");
		tip.text = Singleton<LocaleManager>.Instance.getString("dwl_" + indexTip);

		Singleton<ValriRixManager>.Instance.init();

		StartCoroutine(changeTip());

	}

	private int indexTip = minIndexTip;

	/// <summary>
	/// Runs for the life of the component: it shows the current tip, advances the index and wraps,
	/// so keys go dwl_3, dwl_4, dwl_5, dwl_3 every ten seconds. The first pass repeats the key
	/// Awake already set.
	/// </summary>
	private IEnumerator changeTip()
	{
		while(true)
		{
			tip.text = Singleton<LocaleManager>.Instance.getString("dwl_" + indexTip);
			indexTip++;
			if(indexTip > maxIndexTip)
			{
				indexTip = minIndexTip;
			}
			yield return new WaitForSeconds(10);
		}
	}

	void Start()
	{
		siguientePaso(PasosLoading.INIT);
	}

	/// <summary>
	/// Dispatches one step. A synchronous step recurses into this method directly, while a
	/// coroutine step continues once its coroutine finishes. MIRAR_VERSION_CLIENTE ends the chain
	/// without a next step when the client must be updated.
	/// </summary>
	public void siguientePaso (PasosLoading pasoActual)
	{
		switch (pasoActual) {
		case PasosLoading.INIT:
			// Later steps move, read and write files here, so the folder must exist first.
			DirectoryInfo dataDir = new DirectoryInfo(Application.persistentDataPath	+ datafolder);
			if(!dataDir.Exists)
			{
				dataDir.Create();
			}
			siguientePaso (PasosLoading.GET_BUILD_BAJADA);
			break;

		case PasosLoading.GET_BUILD_BAJADA:
			StartCoroutine (getBuildBajada ());
			break;

		case PasosLoading.MIRAR_VERSION_CLIENTE:
			StartCoroutine (getClientVersion ());
			break;
		case PasosLoading.MIRAR_SERVER_URL:
			getServerURL ();
			break;
		case PasosLoading.BAJAR_BUILD_VERSION:
			StartCoroutine (getBuildActual ());
			break;
		case PasosLoading.COMPARAR_BUILD_VERSION:
			comparaVersiones ();
			break;
		
		case PasosLoading.BAJAR_LISTA_FICHEROS_REMOTOS:
			StartCoroutine (bajarListaFicheros ());
			break;
		case PasosLoading.PROCESAR_FICHEROS_APP:
			procesarFicherosApp ();
			break;
	
		case PasosLoading.PROCESAR_FICHEROS_LOCAL:
			procesarFicherosLocal ();
			break;
		case PasosLoading.BAJAR_FICHEROS_REMOTOS:
			StartCoroutine (bajarFicheros ());
			break;
		case PasosLoading.CREAR_FICHERO_MD5:
			crearFicheroMd5 ();
			break;
		case PasosLoading.ERROR_CONEXION:
			// Reloading this scene restarts the whole chain from INIT.
			Singleton<Server_api> .Instance.cargaScena("Downloader", false);
			break;
		case PasosLoading.TODO_OK:
			Singleton<Server_api>.Instance.endDownload();
			Singleton<Server_api> .Instance.cargaScena("Loader", false);
			break;
		case PasosLoading.ERROR_GENERICO:
			Debug.LogError ("Downloader Generic error");
			Singleton<Server_api> .Instance.cargaScena("Downloader", false);
			break;
		}
	}

	private void getServerURL ()
	{
		// Files are later fetched from serverURL plus "/" plus their relative path.
		serverURL = Singleton<ConfigManager>.Instance.getConfig ("serverurl") + Singleton<Server_api>.Instance.dataServerPath;
		conresumen = Singleton<ConfigManager> .Instance.getConfig ("downloadtype").Equals ("range");
		siguientePaso (PasosLoading.BAJAR_BUILD_VERSION);
	}

	private IEnumerator getBuildBajada ()
	{

		WWW www = new WWW ("file://" + Application.persistentDataPath + datafolder + "build");
		yield return www;
		if (www.error != null) {
			buildBajada = "-1";
		} else {
			buildBajada = www.text;
			Singleton<Server_api>.Instance.assetVersion = buildBajada;
			Singleton<Server_api>.Instance.assetVersion = Singleton<Server_api>.Instance.assetVersion.Replace ("\n", string.Empty);
		}
		siguientePaso (PasosLoading.MIRAR_VERSION_CLIENTE);
	}

	private IEnumerator getBuildActual ()
	{
		//Como lo tengo por defecto dentro del juego, me lo bajo un fichero manualmente. Antes de eso renombro el que ya tengo como el temporal. En caso de que todo me salga bien, borro el temporal
		if (File.Exists (Application.persistentDataPath + datafolder + "build.tmp")) 
		{
			File.Delete (Application.persistentDataPath + datafolder + "build.tmp");
		}

		if (File.Exists (Application.persistentDataPath + datafolder + "build")) 
		{
			File.Move (Application.persistentDataPath + datafolder + "build", Application.persistentDataPath + datafolder + "build.tmp");
		}

		// bajaFichero carries no md5, so the build file is taken as received, without a checksum
		// check.
		yield return StartCoroutine (bajaFichero ("build"));

		// On success the backup is dropped and the new build text is read back. On failure the
		// partial file is removed and the backup restored, so the next run still compares against
		// the old build.
		if (currentFileDownloadedStatus) {
			if (File.Exists (Application.persistentDataPath + datafolder + "build.tmp")) {
				File.Delete (Application.persistentDataPath + datafolder + "build.tmp");
			}
			WWW www = new WWW ("file://" + Application.persistentDataPath + datafolder + "build");
			yield return www;
			if (www.error != null) {
				buildActual = "-1";
			} else {
				buildActual = www.text;
				Singleton<Server_api>.Instance.assetVersion = buildActual;
				Singleton<Server_api>.Instance.assetVersion = Singleton<Server_api>.Instance.assetVersion.Replace ("\n", string.Empty);
			}
			siguientePaso (PasosLoading.COMPARAR_BUILD_VERSION);
		} else {
			if (File.Exists (Application.persistentDataPath + datafolder + "build")) {
				File.Delete (Application.persistentDataPath + datafolder + "build");
			}
			if (File.Exists (Application.persistentDataPath + datafolder + "build.tmp")) {
				File.Move (Application.persistentDataPath + datafolder + "build.tmp", Application.persistentDataPath + datafolder + "build");
			}
			siguientePaso (PasosLoading.ERROR_CONEXION);
		}
		
	}

	/// <summary>
	/// buildBajada holds the build from the previous run and buildActual the one just fetched; both
	/// raw texts must match and md5check must exist to skip everything. md5check is only written
	/// after a complete download, and procesarFicherosLocal moves it aside first, so a run cut
	/// short in between is redone next start even with matching builds.
	/// </summary>
	private void comparaVersiones ()
	{
		if (string.Equals (buildActual, buildBajada) && File.Exists (Application.persistentDataPath + datafolder + "md5check")) {
			siguientePaso (PasosLoading.TODO_OK);
		} else {
			fileFiles = getFileList ();
			if (fileFiles.Equals (string.Empty)) {
				Debug.LogError ("Generic error 326");
				siguientePaso (PasosLoading.ERROR_GENERICO);
			} else {
				siguientePaso (PasosLoading.BAJAR_LISTA_FICHEROS_REMOTOS);
			}
		}
	}

	/// <summary>
	/// Builds the list name from platform and quality: a platform string P with HD gives
	/// "P_hd.files". Any other version returns empty, which comparaVersiones turns into
	/// ERROR_GENERICO.
	/// </summary>
	public static string getFileList ()
	{
		string res = string.Empty;
		res += Singleton<ResourceManager>.Instance.getPlatformString ();
		res += "_";
		switch (Singleton<ResourceManager>.Instance.getVersion ()) {
		case ResourceManager.PlatformVersion.SD:
			res += "sd.files";
			break;
		case ResourceManager.PlatformVersion.HD:
			res += "hd.files";
			break;
		default:
			return string.Empty;
		}
		return res;
	}

	private IEnumerator bajarListaFicheros ()
	{
		// Same backup and restore pattern as the "build" file: the old list is kept as .tmp until
		// the new one arrives, and then until procesarFicherosLocal has compared the two.
		if (File.Exists (Application.persistentDataPath + datafolder + fileFiles + ".tmp")) {
			File.Delete (Application.persistentDataPath + datafolder + fileFiles + ".tmp");
		}
		if (File.Exists (Application.persistentDataPath + datafolder + fileFiles)) {
			File.Move (Application.persistentDataPath + datafolder + fileFiles, Application.persistentDataPath + datafolder + fileFiles + ".tmp");
		}

		yield return StartCoroutine(bajaFichero (fileFiles));

		if (currentFileDownloadedStatus) {
			//Metemos en el diccionario
			StreamReader res = new StreamReader (Application.persistentDataPath + datafolder + fileFiles);
			string line;
			string[] arrayline;
			ResourceInfoType now;
			while ((line = res.ReadLine()) != null) {
				// Each line is type, path and md5 separated by single spaces. A line with fewer
				// than three fields, or whose path resolves outside the data folder, is skipped,
				// so a path like ../x never becomes a download target.
				arrayline = line.Split (' ');
				if (arrayline.Length >= 3 && estaEnDataFolder (arrayline [1])) {
					now = new ResourceInfoType ();
					now.setFile (arrayline [1]);
					now.setMd5 (arrayline [2]);
					now.setType (arrayline [0]);
					now.setDownloaded (false);
					// A path listed twice makes Add throw.
					remoteFiles.Add (arrayline [1], now);
				} else {
					//Fichero corrupto
				}
			}
			res.Close ();
			siguientePaso (PasosLoading.PROCESAR_FICHEROS_APP);
		} else {
			// On failure the partly written list is removed and the old one restored from .tmp, so
			// a later run still has a previous list to compare.
			if (File.Exists (Application.persistentDataPath + datafolder + fileFiles)) {
				File.Delete (Application.persistentDataPath + datafolder + fileFiles);
			}
			if (File.Exists (Application.persistentDataPath + datafolder + fileFiles + ".tmp")) {
				File.Move (Application.persistentDataPath + datafolder + fileFiles + ".tmp", Application.persistentDataPath + datafolder + fileFiles);
			}
			siguientePaso (PasosLoading.ERROR_CONEXION);
		}
	}

	/// <summary>
	/// The comparison only runs when a previous list was kept as .tmp. On a first download every
	/// remote entry the app did not supply stays undownloaded.
	/// </summary>
	private void procesarFicherosLocal ()
	{
		if (File.Exists (Application.persistentDataPath + datafolder + fileFiles + ".tmp")) {
			if (File.Exists (Application.persistentDataPath + datafolder + "md5check")) {
				if (File.Exists (Application.persistentDataPath + datafolder + "md5check.old")) {
					File.Delete (Application.persistentDataPath + datafolder + "md5check.old");
				}
				// md5check is moved away before any download starts, so if the run stops midway
				// the next start finds no md5check and repeats the download steps.
				File.Move (Application.persistentDataPath + datafolder + "md5check", Application.persistentDataPath + datafolder + "md5check.old");
				string[] md5files = File.ReadAllLines (Application.persistentDataPath + datafolder + "md5check.old");
				// Each line is path and md5; a value here replaces one the app's list put into
				// correctMd5 for the same path.
				foreach (string line in md5files) {
					string[] vals = line.Split (' ');
					if (vals.Length >= 2) {
						if(correctMd5.ContainsKey(vals[0]) && correctMd5[vals[0]].Equals(vals[1])) {
							continue;
						}
						else if(correctMd5.ContainsKey(vals[0]) && !correctMd5[vals[0]].Equals(vals[1])) {
							correctMd5.Remove(vals[0]);
							correctMd5.Add(vals[0],vals[1]);
						}
						else {
							correctMd5.Add (vals [0], vals [1]);
						}
					} else {
						//Fichero corrupto
					}
				}
			}
			// The previous list, kept as .tmp: a path that remoteFiles lacks is deleted.
			string[] localfiles = File.ReadAllLines (Application.persistentDataPath + datafolder + fileFiles + ".tmp");
			foreach (string line in localfiles) {
				string[] vals = line.Split (' ');
				if (vals.Length >= 3 && estaEnDataFolder (vals [1])) {
					if (!remoteFiles.ContainsKey (vals [1])) {
						File.Delete (Application.persistentDataPath + datafolder + vals [1]);
					} 
					else {
						// Same path in both lists: a changed md5 means the local copy is stale and
						// is deleted. An unchanged md5 that correctMd5 also holds is trusted
						// without hashing. Anything else stays undownloaded, and
						// bajarFicherosAsync hashes the file on disk before deciding whether to
						// fetch it.
						ResourceInfoType remotefile = remoteFiles [vals [1]];
						if (!remotefile.getMd5 ().Equals (vals [2])) {
							File.Delete (Application.persistentDataPath + datafolder + vals [1]);
						} 
						else if (correctMd5.ContainsKey (vals [1]) && correctMd5 [vals [1]].Equals (vals [2])) {
							remotefile.setDownloaded (true);
						} 
						else {
						}
					}
				} else {
					//Fichero corrupto
				}
			}
			// The old list is no longer needed once it has been compared.
			File.Delete (Application.persistentDataPath + datafolder + fileFiles + ".tmp");
		}
		siguientePaso (PasosLoading.BAJAR_FICHEROS_REMOTOS);
	}

	public bool avisadoDescarga = false;

	public PopUpHasToUpdateManager scriptPopUpHasToUpdateManager;

	/// <summary>
	/// Counts what still needs fetching, resets the progress UI, then runs the walk; the state left
	/// in estadoFicheros picks the next step. For example, 8 entries of which 5 came from the app
	/// or were trusted give a starting label of 0/3.
	/// </summary>
	private IEnumerator bajarFicheros ()
	{
		this.numeroFicheros = 0;
		this.ficheroActual = 0;
		this.porcentaje = 0;
		this.estadoFicheros = BajarFicherosEstado.BAJANDO;
		foreach (KeyValuePair<string, ResourceInfoType> entry in remoteFiles) {
			if (!entry.Value.getDownloaded ()) {
				this.numeroFicheros++;
			}
		}
		this.progressbar.fillAmount = 0.0f;
		this.progresspercent.text = "0%";
		this.progressfiles.text = "0/" + numeroFicheros;
		Singleton<Server_api>.Instance.beginDownload ();
		yield return (StartCoroutine(bajarFicherosAsync ()));
		if (this.estadoFicheros == BajarFicherosEstado.TODO_BAJADO) {
			siguientePaso (PasosLoading.CREAR_FICHERO_MD5);
		} else if (this.estadoFicheros == BajarFicherosEstado.BAJANDO) {
			Debug.LogError ("Generic error 661");
			siguientePaso (PasosLoading.ERROR_GENERICO);
		} else if (this.estadoFicheros == BajarFicherosEstado.ERROR_BAJANDO) {
			siguientePaso (PasosLoading.ERROR_CONEXION);
		}
	}

	/// <summary>
	/// Handles one entry per call and then calls itself for the next, so each processed file adds
	/// one nested coroutine. It takes the first entry without the downloaded flag, in dictionary
	/// order. A fresh download does not set the flag: the recursive call picks the same entry
	/// again, hashes the file on disk, and marks it on a match or downloads it again on a mismatch.
	/// </summary>
	private IEnumerator bajarFicherosAsync ()
	{
		ResourceInfoType actual = null;
		foreach (KeyValuePair<string, ResourceInfoType> entry in remoteFiles) {
			if (!entry.Value.getDownloaded ()) {
				actual = entry.Value;
				break;
			}
		}
		if (actual == null) {
			this.estadoFicheros = BajarFicherosEstado.TODO_BAJADO;
			yield return null;
		}
		else{
			if (File.Exists (Application.persistentDataPath + datafolder + actual.getFile ())) {
				if(checkMd5 (Application.persistentDataPath + datafolder + actual.getFile (), actual.getMd5 ()))
				{
					actual.setDownloaded (true);
					incrementaFicherosBajados();
				}
				else
				{
					//Mostrar avisos de que se descargarán ficheros:
					if(!avisadoDescarga)
					{
						// The warning and update popup are shown once, before the first real
						// download. The wait ends only when the public avisadoDescarga turns true,
						// and this class itself only ever sets it false.
						warning.alpha = 1f;
						scriptPopUpHasToUpdateManager.setUpdateType(PopUpHasToUpdateManager.UpdateType.FILES);

						while(!avisadoDescarga)
						{
							yield return new WaitForEndOfFrame();
						}
						title.text = Singleton<LocaleManager>.Instance.getString("dwl_1");
					}

					yield return StartCoroutine(bajaFicheroAsync (actual));
					if(!currentFileDownloadedStatus)
					{
						// After a failed download the walk waits for serverRetry to become true.
						// The recursive call then retries the same entry, since its flag is still
						// unset.
						Debug.LogError("Error bajando fichero, mostrar reintentar");
						Singleton<Server_api>.Instance.serverRetry = false;
						Singleton<Server_api>.Instance.activateGameObjectRetry();

						while(!Singleton<Server_api>.Instance.serverRetry)
						{
							yield return new WaitForEndOfFrame();
						}
					}
				}
			} else {
				//Mostrar avisos de que se descargarán ficheros:
				if(!avisadoDescarga)
				{
					warning.alpha = 1f;
					scriptPopUpHasToUpdateManager.setUpdateType(PopUpHasToUpdateManager.UpdateType.FILES);

					while(!avisadoDescarga)
					{
						yield return new WaitForEndOfFrame();
					}
					title.text = Singleton<LocaleManager>.Instance.getString("dwl_1");
				}

				yield return StartCoroutine(bajaFicheroAsync (actual));
				if(!currentFileDownloadedStatus)
				{
					Debug.LogError("Error bajando fichero, mostrar reintentar");
					Singleton<Server_api>.Instance.serverRetry = false;
					Singleton<Server_api>.Instance.activateGameObjectRetry();
					
					while(!Singleton<Server_api>.Instance.serverRetry)
					{
						yield return new WaitForEndOfFrame();
					}
				}
			}
			// The state stays BAJANDO here unless something else changed it, so the walk goes on
			// to the next entry.
			if (this.estadoFicheros == BajarFicherosEstado.BAJANDO)
			{
				yield return StartCoroutine (bajarFicherosAsync ());
			} else {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Resolves the path and requires it to lie strictly inside the data folder. With data folder
	/// D, "a/b.png" gives D/a/b.png and passes, while "../x" resolves beside D and fails. The
	/// trailing separator on basePath stops a sibling such as "data2" from passing the prefix test.
	/// Paths that make GetFullPath throw count as outside.
	/// </summary>
	private static bool estaEnDataFolder (string fichero)
	{
		try {
			string basePath = Path.GetFullPath (Application.persistentDataPath + datafolder).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath (Application.persistentDataPath + datafolder + fichero);
			return fullPath.StartsWith (basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
		} catch {
			return false;
		}
	}

	/// <summary>
	/// Hashes the whole file with MD5 and formats the digest as lowercase hex without dashes, so
	/// bytes AB 01 become "ab01". List hashes must be in that form to match, since the comparison
	/// is ordinal. A missing file gives false.
	/// </summary>
	bool checkMd5 (String file, String md5)
	{
		if (File.Exists (file)) {
			string storedmd5;
			using (FileStream filetocheck = File.Open (file, FileMode.Open, FileAccess.Read, FileShare.None)) {
				byte[] hash = MD5.Create ().ComputeHash (filetocheck);
				storedmd5 = BitConverter.ToString (hash).Replace ("-", string.Empty).ToLower ();
				filetocheck.Close ();
			}
			return string.Equals (storedmd5, md5);
		}
		return false;
	}

	/// <summary>
	/// Called once per entry confirmed on disk. The percent uses integer division, so 3 of 8 gives
	/// 37% while the bar fill is 0.375. numeroFicheros is at least one here, because only counted
	/// entries get confirmed.
	/// </summary>
	private void incrementaFicherosBajados ()
	{
		this.ficheroActual++;
		this.porcentaje = this.ficheroActual * 100 / this.numeroFicheros;
		this.progressbar.fillAmount = (float)(this.ficheroActual) * 1.0f/ (float)numeroFicheros;
		this.progresspercent.text = this.porcentaje+ "%";
		this.progressfiles.text = this.ficheroActual + "/" + this.numeroFicheros;
	}

	/// <summary>
	/// Rewrites md5check from scratch with a "path md5" line for every flagged entry, app files
	/// included. procesarFicherosLocal reads that format back on the next run, and the file's
	/// existence lets comparaVersiones skip downloads.
	/// </summary>
	private void crearFicheroMd5 ()
	{
		if (File.Exists (Application.persistentDataPath + datafolder + "md5check")) {
			File.Delete (Application.persistentDataPath + datafolder + "md5check");
		}
		List<string> files = new List<string> ();
		foreach (KeyValuePair<string, ResourceInfoType> entry in remoteFiles) {
			if (entry.Value.getDownloaded()) {
				files.Add(entry.Value.getFile () + " " + entry.Value.getMd5 ());
			}
		}
		File.WriteAllLines(Application.persistentDataPath + datafolder + "md5check", files.ToArray());
		siguientePaso (PasosLoading.TODO_OK);
	}

	/// <summary>
	/// Both paths report through currentFileDownloadedStatus and leave hash checking to the caller.
	/// </summary>
	private IEnumerator bajaFicheroAsync (ResourceInfoType filetodownload)
	{
		if (conresumen) {
			yield return StartCoroutine (bajaFicheroAsyncCONRESUMEN (filetodownload));
		} else {
			yield return StartCoroutine (bajaFicheroAsyncNoResum (filetodownload));
		}
	}

	/// <summary>
	/// Fetches the whole file with WWW, writes it, and hashes it at once: a matching file is marked
	/// and counted, and a mismatch is deleted and left unflagged. Any request or write error sets
	/// ERROR_BAJANDO, which leads bajarFicheros to ERROR_CONEXION.
	/// </summary>
	private IEnumerator bajaFicheroAsyncOld (ResourceInfoType filetodownload)
	{
		WWW www = new WWW (serverURL + "/" + filetodownload.getFile ());
		yield return www;
		if (www.error != null) {
			estadoFicheros = BajarFicherosEstado.ERROR_BAJANDO;
		} else {
			try {
				//Crear los directorios en caso de que no existan
				string path = Path.GetDirectoryName ( Application.persistentDataPath + datafolder + filetodownload.getFile ());
				if (!Directory.Exists (path)) {
					Directory.CreateDirectory (path);
				}
				File.WriteAllBytes (Application.persistentDataPath + datafolder + filetodownload.getFile (), www.bytes);
				if (checkMd5 (Application.persistentDataPath + datafolder + filetodownload.getFile (), filetodownload.getMd5 ())) {
					filetodownload.setDownloaded (true);
					incrementaFicherosBajados ();
				} else {
					File.Delete (Application.persistentDataPath + datafolder + filetodownload.getFile ());
				}
			} catch {
				estadoFicheros = BajarFicherosEstado.ERROR_BAJANDO;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Starts from an empty file each time and streams the body in ChunkSize fragments through
	/// OnfragmentDownloaded. It polls every 0.2 seconds until the callback clears
	/// isCurrentFileDownloading, and only then flushes and closes the stream. Accept-Encoding
	/// identity asks for the bytes as stored, so the written file is what the md5 describes.
	/// </summary>
	private IEnumerator bajaFicheroAsyncNoResum (ResourceInfoType filetodownload)
	{
		//Crear los directorios en caso de que no existan
		string path = Path.GetDirectoryName (Application.persistentDataPath + datafolder + filetodownload.getFile());
		if (!Directory.Exists (path)) {
			Directory.CreateDirectory (path);
		}
		if (File.Exists (Application.persistentDataPath + datafolder + filetodownload.getFile())) {
			File.Delete (Application.persistentDataPath + datafolder + filetodownload.getFile());
		}
		
		this.isCurrentFileDownloading = true;
		this.currentFileDownloadedStatus = false;
		
		this.outStream = new FileStream (Application.persistentDataPath + datafolder + filetodownload.getFile(), FileMode.Create, FileAccess.Write, FileShare.None);
		
		var request = new HTTPRequest (new Uri (serverURL + "/" + filetodownload.getFile()), OnfragmentDownloaded);

		request.UseStreaming = true;
		request.DisableCache = true;
		request.AddHeader ("Accept-Encoding", "identity");
		request.StreamFragmentSize = ChunkSize;
		request.Send ();

		yield return StartCoroutine (request);
		while (isCurrentFileDownloading) {
			yield return new WaitForSeconds (0.2f);
		}
		
		this.outStream.Flush ();
		this.outStream.Close ();
	}
				
	/// <summary>
	/// Runs for each batch of streamed fragments and writes them in arrival order. A null response
	/// ends the wait with the status still false, except for a redirected request, where the flag
	/// stays set and the wait continues.
	/// </summary>
	private void OnfragmentDownloaded(HTTPRequest req, HTTPResponse resp)
	{
		if (resp == null)
		{
			if (!req.IsRedirected)
			{
				Debug.LogError("Download Failed!");
				Debug.LogError("Headers: " + req.DumpHeaders());
				Debug.LogError("State: " + req.State.ToString());
				Debug.LogError("Exception: " + req.Exception);
				this.isCurrentFileDownloading = false;
			}
			return;
		}
		var fragments = resp.GetStreamedFragments();
		if (fragments != null)
		{
			foreach (var fragment in fragments){
				this.outStream.Write (fragment, 0, fragment.Length);
			}
			this.outStream.Flush ();
		}

		// When done, release the response
		if (resp.IsStreamingFinished)
		{
			resp.Dispose ();
			this.isCurrentFileDownloading = false;
			// An error status such as 404 streams its body too; it is not the file.
			this.currentFileDownloadedStatus = resp.IsSuccess;
		}
	}

	/// <summary>
	/// Resumes from the size of the local file: the file is not deleted first, and its length
	/// becomes the start of a HEAD range probe. For example, a 3,000,000 byte partial file probes
	/// bytes 3000000-4048576. Only a probe answer that passes every check below hands over to
	/// DownloadCallback. Any other answer ends the wait with the status false.
	/// </summary>
	private IEnumerator bajaFicheroAsyncCONRESUMEN (ResourceInfoType filetodownload)
	{
		//Crear los directorios en caso de que no existan
		string path = Path.GetDirectoryName (Application.persistentDataPath + datafolder + filetodownload.getFile());
		if (!Directory.Exists (path)) {
			Directory.CreateDirectory (path);
		}
		
		this.currentFileDownload = Application.persistentDataPath + datafolder + filetodownload.getFile();

		this.isCurrentFileDownloading = true;
		this.currentFileDownloadedStatus = false;
		HTTPRequest headRequest = new HTTPRequest(new System.Uri(serverURL + "/" + filetodownload.getFile()), HTTPMethods.Head, (request, response) =>
		                                          {
			
			if (response == null)
			{
				Debug.LogError("Response null. Server unreachable? Try again later.");
				this.isCurrentFileDownloading = false;
				this.currentFileDownloadedStatus = false;
			}
			else if (response.StatusCode == 416)
			{
				//actual para meterle el fichero en el log
				Debug.LogError(filetodownload.getFile());
				Debug.LogError("Requested range not satisfiable");
				HTTPRange range = response.GetRange();
				Debug.LogWarning(string.Format("Download Status: {0}-{1}/{2}", range.FirstBytePos, range.LastBytePos, range.ContentLength));
				// The local file is already as long as the server's and still wrong, so the retry
				// starts it again from the first byte.
				File.Delete(this.currentFileDownload);
				this.isCurrentFileDownloading = false;
			}
			else if (response.StatusCode == 200)
			{
				Debug.LogError("Partial content doesn't supported by the server, content can be downloaded as a whole.");
				this.isCurrentFileDownloading = false;
			}
			else if (response.HasHeaderWithValue("accept-ranges", "none"))
			{
				Debug.LogError("Server doesn't supports the 'Range' header! The file can't be downloaded in parts.");
				this.isCurrentFileDownloading = false;
			}
			else
			{
				DownloadCallback(request, response);
			}
			return;
		});



		try {
			if (File.Exists (this.currentFileDownload)) {
				FileInfo fichero = new FileInfo(this.currentFileDownload);
				// The stored position is rewritten from the file length before every probe, so the
				// resume point follows the bytes actually on disk rather than an older PlayerPrefs
				// value.
				PlayerPrefs.SetInt ("LastDownloadPosition" , (int)fichero.Length);
			}
			else {
				PlayerPrefs.SetInt ("LastDownloadPosition" , 0);
			}
		}
		catch	{
			PlayerPrefs.SetInt ("LastDownloadPosition" , 0);
		}

		// Calculate the range we want to download
		int startPos = PlayerPrefs.GetInt("LastDownloadPosition", 0);
		
		// And set it to the HEAD request
		headRequest.SetRangeHeader(startPos, startPos + ChunkSize);
		headRequest.DisableCache = true;
		
		headRequest.AddHeader("Accept-Encoding", "identity");
		
		// Send out the request
		headRequest.Send();
		
		// Wait in a loop until our write is done
		while (isCurrentFileDownloading)
		{
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Chains ranged GETs until the last byte arrives. The HEAD probe only passes its saved start
	/// position, and each GET appends its data and asks for the next range from LastBytePos + 1.
	/// For a 2,500,000 byte file from zero: 0-1048576, 1048577-2097153, then 2097154-3145730. The
	/// server answers the last request up to 2499999, which equals ContentLength - 1, so the status
	/// turns true.
	/// </summary>
	private void DownloadCallback(HTTPRequest request, HTTPResponse response)
	{
		// Every early return below leaves the status false, so the caller treats it as a failed
		// download.
		currentFileDownloadedStatus = false;
		if (response == null)
		{
			Debug.LogError ("Response null. Server unreachable, or connection lost? Try again later.");
			this.isCurrentFileDownloading = false;
			return;
		}
		
		HTTPRange range = response.GetRange();
		if (range == null)
		{
			Debug.LogError ("No 'Content-Range' header returned from the server!");
			this.isCurrentFileDownloading = false;
			return;
		}
		
		if (!range.IsValid)
		{
			Debug.LogError ("No valid 'Content-Range' header returned from the server!");
			this.isCurrentFileDownloading = false;
			return;
		}

		if (request.MethodType != HTTPMethods.Head)
		{
			using (FileStream appendStream = new FileStream (this.currentFileDownload, FileMode.Append))
			{
				appendStream.Write (response.Data, 0, response.Data.Length);
				appendStream.Flush ();
				appendStream.Close ();
			}
			
			// Reset to 0 on completion; the next file sets it again from its own length.
			PlayerPrefs.SetInt ("LastDownloadPosition" , range.LastBytePos);
			if (range.LastBytePos == range.ContentLength - 1)
			{
				// Finished!
				this.currentFileDownloadedStatus = true;
				this.isCurrentFileDownloading = false;
				PlayerPrefs.SetInt ("LastDownloadPosition" , 0);
				
				// Breaking out!
				return;
			}
		}
		
		HTTPRequest conreanudableRequest = new HTTPRequest (request.Uri, HTTPMethods.Get, true, DownloadCallback);
		// Download the next chunk
		int downloaded = 0;
		if (request.MethodType != HTTPMethods.Head)
		{
			downloaded = range.LastBytePos + 1;
		}
		else
		{
			downloaded = PlayerPrefs.GetInt ("LastDownloadPosition" , 0);
		}
		conreanudableRequest.SetRangeHeader (downloaded, downloaded + ChunkSize);
		
		// Disbale caching
		conreanudableRequest.AddHeader("Accept-Encoding", "identity");
		conreanudableRequest.DisableCache = true;
		
		// Send out the request
		conreanudableRequest.Send();
	}

	/// <summary>
	/// Downloads one named file into the data folder with no md5 attached, used for the build file
	/// and the file list. The status is cleared first, so an earlier success cannot leak into the
	/// caller's check.
	/// </summary>
	private IEnumerator bajaFichero (String fichero)
	{
		currentFileDownloadedStatus = false;
		ResourceInfoType file = new ResourceInfoType ();
		file.setFile (fichero);
		file.setDownloaded (false);
		yield return StartCoroutine(bajaFicheroAsync (file));
	}

	/// <summary>
	/// When the client must be updated, only the popup type is set and no next step is called, so
	/// the download chain stops here.
	/// </summary>
	private IEnumerator getClientVersion()
	{
		yield return StartCoroutine(Singleton<Server_api> .Instance.check_version());
		if (Singleton<Server_api> .Instance.mustUpdateClient) {
			scriptPopUpHasToUpdateManager.setUpdateType (PopUpHasToUpdateManager.UpdateType.CLIENT);
		} else {
			siguientePaso(PasosLoading.MIRAR_SERVER_URL);
		}
	}

	/// <summary>
	/// Marks entries the app already ships: a line in the bundled local/filelist whose path is in
	/// remoteFiles with the same md5 is flagged downloaded and as an app file, and its hash goes
	/// into correctMd5. Lines for paths missing from the new list, or with another md5, are
	/// ignored, so a changed file is never marked.
	/// </summary>
	private void procesarFicherosApp()
	{
		string mapping = "local/filelist";
		TextAsset texto = Resources.Load(mapping, typeof(TextAsset)) as TextAsset;
		if(texto != null)
		{
			StringReader res = new StringReader (texto.text);

			if (res == null) {
				Debug.Log (mapping + " not found or not readable");
			} else {
				Debug.Log (mapping + " found");
				string line;
				string[] arrayline;
				ResourceInfoType now;
				while ((line = res.ReadLine()) != null) {
					arrayline = line.Split (' ');
					if (arrayline.Length >= 3) {
						if(!remoteFiles.ContainsKey(arrayline[1])) {
							continue;
						}
						now = remoteFiles[arrayline[1]];
						if(!now.getMd5().Equals(arrayline[2])) {
							continue;
						}
						// Añadimos en nuestros md5 buenos el archivo
						correctMd5.Add(arrayline[1], arrayline[2]);
						// nos lo trajimos de fábrica, marcamos como descargado
						now.setDownloaded (true);
						now.setAppFile (true);
					} else {
						//Fichero corrupto
					}
				}
			}
		}
		siguientePaso (PasosLoading.PROCESAR_FICHEROS_LOCAL);
	}
}
