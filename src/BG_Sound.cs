/*
 * Keeps one persistent music player that plays the tlo clip in every scene except WarScene. The
 * mute choice is stored under the "SFX" key as "1" for sound on or "0" for muted. soundPause is
 * true while muted and is pushed to AudioListener.pause, which silences all audio, not only this
 * source.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BG_Sound : MonoBehaviour {

    public AudioClip tlo;
    public AudioClip walka;

    bool soundPause;
    
    [HideInInspector]
    public AudioSource audioSource;
    
	// Use this for initialization
	
	public static BG_Sound Instance= null;
    
    
    void Awake()
    {
		if (Instance == null) {     
			Instance = this;
			audioSource = GetComponent<AudioSource>();
			// Called by hand so that the first scene also gets its music.
			OnLevelWasLoaded();

				DontDestroyOnLoad(this);
            // With no saved key, soundPause stays false and sound starts on.
            if (PlayerPrefs.HasKey("SFX")) {
                Debug.Log("SOUND VALUE: " + PlayerPrefs.GetString("SFX"));
				if (PlayerPrefs.GetString ("SFX").Equals ("1")) {
					soundPause = false;
				} else {
					soundPause = true;
				}
			} else {
                PlayerPrefs.SetString("SFX", "1");
			}
			AudioListener.pause = soundPause;
		} else {
			DestroyImmediate(this.gameObject);
            return;
		}
    }
    void LoadSound(AudioClip audioClip)
	{
		// The same clip is left playing, so moving between scenes does not restart it.
		if (audioSource.clip != audioClip)
        {
            audioSource.clip = audioClip;
            audioSource.Play();
        }
	}

	public bool GetSounds()
	{
		return soundPause;
	}

	/// <summary>
	/// Returns the new muted state.
	/// </summary>
	public bool ToggleSounds()
	{
		if (soundPause)
        {
            soundPause = false;
            PlayerPrefs.SetString("SFX", "1");
        }
        else{
            soundPause = true;
            PlayerPrefs.SetString("SFX", "0");
        }
        AudioListener.pause = soundPause;

        return soundPause;
	}

	public void ChangeSoundWar()
	{
		LoadSound(walka);
	}

	public void PauseSound()
	{
		audioSource.Pause();
	}

	/// <summary>
	/// In WarScene the current clip is kept until ChangeSoundWar switches to walka.
	/// </summary>
	void OnLevelWasLoaded ()			//('Level was loaded')
    {
        if (SceneManager.GetActiveScene().name.Equals("WarScene"))
        {
        }
        else
		    LoadSound(tlo);
    }

	// Update is called once per frame
	void Update ()
	{
		// Wokraround cos somewhere load sound after pause then pick supspend/resume event
		if (!AudioListener.pause) {
			// Re-applies the mute if something else unpaused the listener.
			if (soundPause) {
				AudioListener.pause = soundPause;
			}
		}
	}

	void OnEnable()
	{
		AudioListener.pause = soundPause;
	}
}
