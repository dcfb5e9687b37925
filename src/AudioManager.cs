/*
 * Runs background music and sound effects for the whole game as a persistent singleton. Awake
 * reads the music and sound switches from configuration and creates a listener and a looping music
 * source that survive scene loads. Start begins a polling coroutine that maps the loaded scene to
 * a track and, on a change, calls playMusic, which fades the old track out and loads the new one
 * from Resources, the resource cache or the persistent data folder. Effects play as one-shot
 * objects that destroy themselves when their clip ends and carry the Sfx tag so switchSound can
 * reach them.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : Singleton<AudioManager>
{
    /// <summary>
    /// Read in Awake; when false launchMusic skips playback, while setEnableMusic only fades volume
    /// and leaves this unchanged.
    /// </summary>
    private bool musicEnabled = true;
    /// <summary>
    /// Checked before each effect is launched and toggled by switchSound.
    /// </summary>
    public bool soundEnabled = true;
    /// <summary>
    /// Last value passed to pause; pause(null) reapplies it to the global listener.
    /// </summary>
    public bool isPaused;

    private AudioListener listener;
    public AudioSource backgroundMusic;

    // TIEMPO DE ENTRADA Y SALIDA EN CADA MUSICA DE FONDO (VARIABLE, NO CONSTANTE)
    private float fadeTimeOut = 0.6f;
    private float fadeTimeIn = 0.25f;

    protected AudioManager()
    {
        init();
    }

    private void init(){
        Debug.Log("AudioManager Init");
    }

    public void Awake()
    {
        // Any stored value other than the exact string false leaves the switch on.
        musicEnabled = !Singleton<ConfigManager>.Instance.getConfig("musicenabled").Equals("false");
        soundEnabled = !Singleton<ConfigManager>.Instance.getConfig("soundenabled").Equals("false");

        // Listener and music source sit on their own objects kept across scene loads, so music
        // carries on when scenes change.
        GameObject objListener = new GameObject();
        listener = objListener.AddComponent<AudioListener>();
        listener.name = "Listener Audio";
        DontDestroyOnLoad(objListener);

        GameObject objBackgroundMusic = new GameObject();
        backgroundMusic = objBackgroundMusic.AddComponent<AudioSource>();
        backgroundMusic.name = "BackGround Music";
        backgroundMusic.loop = true;
        DontDestroyOnLoad(objBackgroundMusic);
    }

    public void Start(){
        StartCoroutine(checkBackGroundMusic());
    }

    /**
	 * 	Method for play the sound.
	 * 	@param string AudioClip name
	 *  @param boolean Apply fade audio in/out
	 *  @return IEnumerator Coroutine
	 */
	private IEnumerator launchSound(string name, bool hasToFade){
        // With effects disabled nothing is created and the caller's coroutine simply finishes.
        if (soundEnabled)
            yield return StartCoroutine(launchSoundServer(name, hasToFade));
        else
            yield return null;
	}

    private IEnumerator launchSoundLocal(string name){
        // This Resources path is lowercased, unlike the cache and disk paths in launchSoundServer,
        // which use the name as given.
        string file = "s/"+name.ToLower();
        AudioClip audioclip = Resources.Load(file, typeof(AudioClip)) as AudioClip;

        GameObject go = new GameObject();
        go.name = name;
        AudioSource audiosource = go.AddComponent<AudioSource>();
        // The clip must be set before AutomaticSFXDestruction is added, because its OnEnable reads
        // the clip length to schedule destruction.
        audiosource.clip = audioclip;
        go.AddComponent<AutomaticSFXDestruction>();
        DontDestroyOnLoad(go);
        audiosource.Play();
        yield return null;
    }

    private IEnumerator launchSoundServer(string name, bool hasToFade) {
        string soundfile = "s/"+name+".bytes";
        // Tries the resource cache first; only on a miss is the file read from the persistent data
        // folder, falling back to the error_not_found clip when the file does not exist.
        AudioClip audioclip = Singleton<ResourceManager>.Instance.getSound(soundfile);

        if (audioclip == null){
            string file = Application.persistentDataPath + DownloaderScript.datafolder + soundfile;
            if (!System.IO.File.Exists(file)) {
                file = Application.persistentDataPath + DownloaderScript.datafolder + "s/" + soundNotFoundError + ".bytes";
            }
            file = "file://"+file;
            WWW www = new WWW(file);
            yield return www;
            // Decoded as a non-3D, non-streamed WAV once the whole file has loaded.
            audioclip = www.GetAudioClip(false, false, AudioType.WAV);
        }

        GameObject go = new GameObject();
        go.name = name;
        AudioSource audiosource = go.AddComponent<AudioSource>();
        audiosource.clip = audioclip;
        go.AddComponent<AutomaticSFXDestruction>();
        DontDestroyOnLoad(go);
        audiosource.Play();
        // The Sfx tag lets switchSound find and mute every live effect.
        go.tag = "Sfx";
        if(hasToFade)
            StartCoroutine(fadeSFX(audiosource));
    }

    private IEnumerator fadeSFX(AudioSource audioSource){
        StartCoroutine(FadeAudio(fadeTimeIn, Fade.In, audioSource));
        // Times the fade-out to end 1.1 s before the clip: a 10 s clip waits 10 - 0.6 - 1.1 = 8.3
        // s, then fades over 0.6 s, reaching silence at 8.9 s.
        yield return new WaitForSeconds(audioSource.clip.length - fadeTimeOut - 1.1f);
        StartCoroutine(FadeAudio(fadeTimeOut, Fade.Out, audioSource));
    }

    private IEnumerator launchMusic(string name)
    {
        if (musicEnabled)
            yield return StartCoroutine(launchMusicLocal(name));
        else
        yield return null;
    }

    private IEnumerator launchMusicLocal(string name){
        // Lookup order is Resources by lowercased name, then the resource cache at the same path
        // plus .bytes, then the file on disk through launchMusicServer.
        string file = "m/"+name.ToLower();
        AudioClip audioclip = Resources.Load(file, typeof(AudioClip)) as AudioClip;

        // Si el audio no está en la carpeta Resources (Está en Downloads/Music) lo cargamos
        if (audioclip == null){
            string soundfile = file+".bytes";
            audioclip = Singleton<ResourceManager>.Instance.getSound(soundfile);
        }

        if (audioclip == null){
            yield return StartCoroutine(launchMusicServer(name));
        }
        else{
            backgroundMusic.clip = audioclip;
            backgroundMusic.Play();
            yield return null;
        }
    }
    
    
    private IEnumerator launchMusicServer(string name) {
        string file = Application.persistentDataPath + DownloaderScript.datafolder + "m/"+name+".bytes";
        if(!System.IO.File.Exists(file)){
            Debug.LogError("Music Sound not found: "+name);
            file = Application.persistentDataPath + DownloaderScript.datafolder + "m/"+soundNotFoundError+".bytes";
        }
        file = "file://"+file;
        WWW www = new WWW(file);
        // Polls every 0.01 s until about 8% of the file has loaded, then takes a streamed MPEG
        // clip so playback can start before loading finishes.
        while (www.progress < 0.08)
            yield return new WaitForSeconds(0.01f);

        AudioClip audioclip = www.GetAudioClip(false, true, AudioType.MPEG);
        backgroundMusic.clip = audioclip;
        backgroundMusic.Play();
    }

    #region fade
    private enum Fade{
        In,
        Out
    }

    /// <summary>
    /// Moves volume linearly between 0 and 1 over timer seconds, one step per frame; for timer 0.25
    /// the step is 4, so at 60 fps i grows about 0.067 per frame and the fade lasts about 15
    /// frames.
    /// </summary>
    private IEnumerator FadeAudio(float timer, Fade fadeType, AudioSource audioSource) {
        float start = fadeType == Fade.In ? 0f : 1f;
        float end = fadeType == Fade.In ? 1f : 0.0f;
        float i = 0.0f;
        // A timer of 0 makes step infinite, so the first frame jumps straight to the end volume
        // and the loop exits.
        float step = 1f/timer;
        while (i <= 1.0f) {
            i += step*Time.deltaTime;
            if(audioSource != null){
                audioSource.volume = Mathf.Lerp(start, end, i);
            }
            else{
                // If the source is destroyed mid-fade, i is pushed past 1 to end the loop.
                i = 1.1f;
            }
            yield return null;
        }
    }
    #endregion

    // FADE_IN/FADE_OUT ENTRE MUSICAS AMBIENTALES
    private IEnumerator launchMusicFade(string music)
    {
        // FADE_OUT DE LA MUSICA ACTUAL
        yield return StartCoroutine(FadeAudio(fadeTimeOut, Fade.Out, backgroundMusic));
        // SE HACE EL CAMBIO DE MUSICA
        StartCoroutine(launchMusic(music));
        // FADE_IN DE LA NUEVA MUSICA
        StartCoroutine(FadeAudio(fadeTimeIn, Fade.In, backgroundMusic));
    }

    /// <summary>
    /// Records which track group is playing so the scene check does not restart music that already
    /// fits the scene.
    /// </summary>
    private enum CurrentBackgroundMusicEnum
    {
        NONE,
        MAIN_THEME,
        MENU,
        COMBAT,
        NORMAL_BOSS,
        FINAL_BOSS,
        DEFEAT,
        FUENTE,
        HISTORIA
    }
    /// <summary>
    /// Clip name loaded from disk when a requested sound or music file is missing.
    /// </summary>
    private static string soundNotFoundError = "error_not_found";
    CurrentBackgroundMusicEnum currentBackgroundMusic;
    /// <summary>
    /// Checks once, waits 0.1 s and starts a fresh copy of itself, so polling lasts for the
    /// singleton's lifetime; scenes not listed keep the current track.
    /// </summary>
    private IEnumerator checkBackGroundMusic()
    {
        //MAIN THEME
        if (Application.loadedLevelName == "Downloader" && currentBackgroundMusic != CurrentBackgroundMusicEnum.MAIN_THEME)
        {
            currentBackgroundMusic = CurrentBackgroundMusicEnum.MAIN_THEME;
            playMusic ("rm_main_theme");
        }
        //MENU MUSIC
        else if ((Application.loadedLevelName == "Map" || Application.loadedLevelName == "ListOfRunemalsScreen" || Application.loadedLevelName == "Inventory") && currentBackgroundMusic != CurrentBackgroundMusicEnum.MENU)
        {
            currentBackgroundMusic = CurrentBackgroundMusicEnum.MENU;
            playMusic ("rm_menu");
        }
        //NORMAL COMBAT MUSIC
        else if (Application.loadedLevelName == "Combat" && !Singleton<Current_quest>.Instance.Quest.Combat.Is_boss && currentBackgroundMusic != CurrentBackgroundMusicEnum.COMBAT)
        {
            currentBackgroundMusic = CurrentBackgroundMusicEnum.COMBAT;
            playMusic ("rm_combat");
        }
        //NORMAL BOSS MUSIC
        else if (Application.loadedLevelName == "Combat" && Singleton<Current_quest>.Instance.Quest.Combat.Is_boss && currentBackgroundMusic != CurrentBackgroundMusicEnum.NORMAL_BOSS)
        {
            currentBackgroundMusic = CurrentBackgroundMusicEnum.NORMAL_BOSS;
            // Both boss tracks are recorded as NORMAL_BOSS, so a special-quest boss plays
            // rm_final_boss without a state of its own.
            if (Singleton<Current_quest>.Instance.Quest.Type_quest == Quest.SPECIAL_QUEST)
            {
                   playMusic ("rm_final_boss");
            }
            else
            {
                   playMusic ("rm_normalboss");
            }
        }
        //HISTORIA MUSIC
        else if (Application.loadedLevelName == "StoryMode" & currentBackgroundMusic != CurrentBackgroundMusicEnum.HISTORIA) 
        {
            currentBackgroundMusic = CurrentBackgroundMusicEnum.HISTORIA;
            playMusic ("rm_historia");
        }
        //ENERGY FOUNTAIN MUSIC
        else if (Application.loadedLevelName == "Fountain" & currentBackgroundMusic != CurrentBackgroundMusicEnum.FUENTE)
        {
            currentBackgroundMusic = CurrentBackgroundMusicEnum.FUENTE;
            playMusic ("rm_fuente");
        }
            
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(checkBackGroundMusic());
    }

    public void playSFX(string audio){
        StartCoroutine(launchSound(audio, false));
    }

    public void playSFXLocal(string audio){
        // Checked here because launchSoundLocal, unlike launchSound, does not test soundEnabled.
        if(soundEnabled)
            StartCoroutine(launchSoundLocal(audio));
    }

    public void playMusic(string music)
    {
        // Stopping by name works only because the fade is also started by name; this cancels an
        // unfinished switch before the new one begins.
        StopCoroutine("launchMusicFade");
        StartCoroutine("launchMusicFade", music);
    }

    /// <summary>
    /// Ambience effects fade in and out, unlike plain playSFX.
    /// </summary>
    public void playSFXAmbience(string audio){
        StartCoroutine(launchSound(audio, true));
    }

    /// <summary>
    /// Only fades the music source's volume; playback continues and musicEnabled is unchanged.
    /// </summary>
    public void setEnableMusic(bool enable){
        if(enable)
            StartCoroutine(FadeAudio(fadeTimeIn, Fade.In, backgroundMusic));
        else
            StartCoroutine(FadeAudio(0.1f, Fade.Out, backgroundMusic));
    }

    /// <summary>
    /// A value sets both the global audio pause and isPaused; null reapplies the stored state.
    /// </summary>
    public void pause(bool? value){
        if(value != null){
            AudioListener.pause = (bool)value;
            isPaused = (bool)value;
        }
        else{
            AudioListener.pause = isPaused;
        }
    }

    /// <summary>
    /// Music is toggled by muting its source; effects toggle soundEnabled, which blocks new effects
    /// and mutes or unmutes all existing Sfx-tagged ones.
    /// </summary>
    public void switchSound(OnClickButtonSwitchSound.type type){
        if(type == OnClickButtonSwitchSound.type.MUSIC){
            backgroundMusic.mute = !backgroundMusic.mute; 
        }
        else{
            soundEnabled = !soundEnabled;
            GameObject[] allSfx = GameObject.FindGameObjectsWithTag("Sfx");
            foreach(GameObject go in allSfx){
                go.GetComponent<AudioSource>().mute = !soundEnabled;
            }
        }
    }
}
