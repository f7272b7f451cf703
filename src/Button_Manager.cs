/*
 * Runs the in-game pause and settings menus and applies the player's choices saved in PlayerPrefs.
 * Awake sets the music and sound sources from IsMusic, IsSound, MusicVal and SoundVal and, unless
 * RemoveAds is set, asks GoogleAd for ads. Start then reapplies the stored Light mode. The UI
 * handlers write the same keys back, so the next scene load reads the player's last choice. Button
 * clicks play through soundAudioSource[6], and Paused and Resume index up to 6, so the array needs
 * at least seven entries. Paused sets Time.timeScale to 0, and Resume, Restart and Menu set it
 * back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Button_Manager : MonoBehaviour {

    public GameObject pausedScreen,settingScreen,loadingScreen;
    public GameObject steer_Buttons,steer_Accelorometer;
    public GameObject dayModeButton,nightModeButton;
    public GameObject dayDirectionalLight,nightDirectionalLight;
    public Color dayAmbientColor,nightAmbientColor,dayFogColor,nightFogColor;
    public Material daySkybox,nightSkybox;
    public GameObject[] carsHeadLights;
    public GameObject steerButton_Button,steerButton_Accelerometer;
    public Toggle musicToggle,soundToggle;
    public GameObject musicSlider,soundSlider;
    public GameObject musicAudioSource;
    /// <summary>
    /// Indices are fixed: 6 plays every button click, 2 to 5 are disabled while paused, and 0 and 1
    /// are re-enabled by the sound toggle.
    /// </summary>
    public GameObject[] soundAudioSource;
    public AudioClip buttonClick;
    // Use this for initialization
   


    void Awake()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on first launch music starts
        // disabled. Any value other than 0 or 1 leaves the source as the scene set it. Volume is
        // MusicVal / 100 * 70, so a stored 1 gives 0.7.
        if(PlayerPrefs.GetInt("IsMusic") == 1)
        {
            musicAudioSource.GetComponent<AudioSource>().enabled = true;
            musicAudioSource.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVal")/100 * 70f;
        }
        else if(PlayerPrefs.GetInt("IsMusic") == 0)
        {
            musicAudioSource.GetComponent<AudioSource>().enabled = false;
            // Volume is still written while the source is disabled, so the stored level is already
            // on the source when it is enabled again.
            musicAudioSource.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVal")/100 * 70f;
        }
       

        // Sound volume uses SoundVal as stored, without the music scaling.
        if(PlayerPrefs.GetInt("IsSound") == 1)
        {
            for (int i = 0; i < soundAudioSource.Length; i++)
            {
                soundAudioSource[i].GetComponent<AudioSource>().enabled = true;
                soundAudioSource[i].GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundVal");
            }
        }
        else if(PlayerPrefs.GetInt("IsSound") == 0)
        {
            for (int i = 0; i < soundAudioSource.Length; i++)
            {
                soundAudioSource[i].GetComponent<AudioSource>().enabled = false;
                soundAudioSource[i].GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundVal");
            }
        }

        // A missing RemoveAds key reads as 0, so ads are requested by default; this requests the
        // interstitial that Paused shows.
        if(PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            GoogleAd.Instance.RequestInterstitial();
            GoogleAd.Instance.RequestBanner();
        }

    }
   
	void Start ()
    {
        

        // A missing Light key reads as 0, so DayController runs by default. Either controller also
        // rewrites Light and plays a click through source 6 as the scene starts.
        if(PlayerPrefs.GetInt("Light") == 0)
        {
            DayController();
        }
        else if(PlayerPrefs.GetInt("Light") == 1)
        {
            NightController();
        }
    }
	
	// Update is called once per frame
	void Update () {
	    // Escape is tested three times in one frame. The first two branches need the settings
	    // screen closed, so with settings open only the third runs and closes settings, leaving
	    // the pause screen up. Paused never opens settings, so one press cannot both pause and
	    // close settings.
	    if(Input.GetKeyUp(KeyCode.Escape) && !pausedScreen.activeInHierarchy && !settingScreen.activeInHierarchy)
        {
            Paused();
        }
        else if (Input.GetKeyUp(KeyCode.Escape) && pausedScreen.activeInHierarchy && !settingScreen.activeInHierarchy)
        {
            Resume();
        }

        if (Input.GetKeyUp(KeyCode.Escape) && settingScreen.activeInHierarchy)
        {
            Setting_Back();
        }

    }

    public void Paused()
    {
        // Sources 2 to 5 are disabled, not paused. Resume turns them back on only when IsSound is
        // 1.
        soundAudioSource[2].GetComponent<AudioSource>().enabled = false;
        soundAudioSource[3].GetComponent<AudioSource>().enabled = false;
        soundAudioSource[4].GetComponent<AudioSource>().enabled = false;
        soundAudioSource[5].GetComponent<AudioSource>().enabled = false;
        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);

        // At timeScale 0, scaled time and physics stop, but Update keeps running, so Escape can
        // still resume.
        Time.timeScale = 0;
        pausedScreen.SetActive(true);

        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            GoogleAd.Instance.BannerShow();
            // Shows the banner and an interstitial, then requests a new interstitial for the next
            // pause.
            GoogleAd.Instance.showInterstitial();
            GoogleAd.Instance.RequestInterstitial();
        }
    }

    public void Restart()
    {
        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        loadingScreen.SetActive(true);
        // timeScale is global and survives scene loads, so it is reset before reloading from the
        // paused state.
        Time.timeScale = 1;
        // The shared bullet count is set to 500 before the scene at build index 2 loads.
        CALROLINGlobalVariables.User_Bullets = 500;
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            GoogleAd.Instance.BannerHide();
        }
        SceneManager.LoadScene(2);
        
    }

    public void Resume()
    {
        // With sound off, sources 2 to 5 stay disabled and no click plays, but the banner is still
        // hidden and time resumes.
        if (PlayerPrefs.GetInt("IsSound") == 1)
        {
            soundAudioSource[2].GetComponent<AudioSource>().enabled = true;
            soundAudioSource[3].GetComponent<AudioSource>().enabled = true;
            soundAudioSource[4].GetComponent<AudioSource>().enabled = true;
            soundAudioSource[5].GetComponent<AudioSource>().enabled = true;
            soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        }
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            GoogleAd.Instance.BannerHide();
        }
        pausedScreen.SetActive(false);
        Time.timeScale = 1;
    }

    public void Menu()
    {
        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        // The loading screen is shown, then the scene at build index 0 loads with time running
        // again.
        loadingScreen.SetActive(true);
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            GoogleAd.Instance.BannerHide();
        }
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Opens settings and syncs every control to the stored keys. The steer selector follows Steer.
    /// Lighting follows Light by re-running its controller, which writes the same value back. The
    /// music and sound toggles and sliders follow their stored values.
    /// </summary>
    public void Setting()
    {
        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        settingScreen.SetActive(true);

        if(PlayerPrefs.GetInt("Steer") == 1)
        {
            steerButton_Button.SetActive(false);
            steerButton_Accelerometer.SetActive(true);
        }
        else if(PlayerPrefs.GetInt("Steer") == 0)
        {
            steerButton_Button.SetActive(true);
            steerButton_Accelerometer.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Light") == 0)
        {
            DayController();
        }
        else if (PlayerPrefs.GetInt("Light") == 1)
        {
            NightController();
        }

        if (PlayerPrefs.GetInt("IsMusic") == 1)
        {
            musicToggle.isOn = true;
            musicSlider.SetActive(true);
            musicSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("MusicVal");
            musicAudioSource.GetComponent<AudioSource>().enabled = true;
            musicAudioSource.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVal")/100 * 70f;
        }
        else if (PlayerPrefs.GetInt("IsMusic") == 0)
        {
            musicToggle.isOn = false;
            musicSlider.SetActive(false);
            musicSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("MusicVal");
            musicAudioSource.GetComponent<AudioSource>().enabled = false;
            musicAudioSource.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVal") / 100 * 70f;
        }

        // With sound on, only source 6 is enabled here and the others keep their state, so sources
        // 2 to 5 stay off while the game is paused.
        if (PlayerPrefs.GetInt("IsSound") == 1)
        {
            soundToggle.isOn = true;
            soundSlider.SetActive(true);
            soundSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("SoundVal");
            for (int i = 0; i < soundAudioSource.Length; i++)
            {
                soundAudioSource[i].GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundVal");
            }
            soundAudioSource[6].GetComponent<AudioSource>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("IsSound") == 0)
        {
            soundToggle.isOn = false;
            soundSlider.SetActive(false);
            soundSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("SoundVal");
            for (int i = 0; i < soundAudioSource.Length; i++)
            {
                soundAudioSource[i].GetComponent<AudioSource>().enabled = false;
                soundAudioSource[i].GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundVal");
            }
        }

    }

    /// <summary>
    /// Persists IsMusic as 1 or 0, then shows or hides the slider and restores its value from
    /// MusicVal.
    /// </summary>
    public void MusicToggleValChange()
    {
        if(musicToggle.isOn)
        {
            PlayerPrefs.SetInt("IsMusic", 1);
            musicSlider.SetActive(true);
            musicSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("MusicVal");
            musicAudioSource.GetComponent<AudioSource>().enabled = true;
            musicAudioSource.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVal")/100 * 70f;
        }
        else if (!musicToggle.isOn)
        {
            PlayerPrefs.SetInt("IsMusic", 0);
            musicSlider.SetActive(false);
            musicSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("MusicVal");
            musicAudioSource.GetComponent<AudioSource>().enabled = false;
            musicAudioSource.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVal")/100 * 70f;
        }
    }

    public void MusicSliderValChange()
    {
        // The value is stored first and read back, so a slider at 50 gives a volume of 50 / 100 *
        // 70 = 35.
        PlayerPrefs.SetFloat("MusicVal", musicSlider.GetComponent<Slider>().value);
        musicAudioSource.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVal")/100 * 70f;
    }

    public void SoundToggleValChange()
    {
        // Persists IsSound as 1 and applies SoundVal to every source before enabling some of them.
        if (soundToggle.isOn)
        {
            PlayerPrefs.SetInt("IsSound", 1);
            soundSlider.SetActive(true);
            soundSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("SoundVal");
            for (int i = 0; i < soundAudioSource.Length; i++)
            {
                soundAudioSource[i].GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundVal");
            }
            // Sources 0, 1 and the click source are turned back on. Sources 2 to 5 stay as Paused
            // left them until Resume runs.
            soundAudioSource[0].GetComponent<AudioSource>().enabled = true;
            soundAudioSource[1].GetComponent<AudioSource>().enabled = true;
            soundAudioSource[6].GetComponent<AudioSource>().enabled = true;
        }
        else if (!soundToggle.isOn)
        {
            // Turning sound off disables every source, including the click source, so clicks are
            // silent until sound is turned on again.
            PlayerPrefs.SetInt("IsSound", 0);
            soundSlider.SetActive(false);
            soundSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("SoundVal");
            for (int i = 0; i < soundAudioSource.Length; i++)
            {
                soundAudioSource[i].GetComponent<AudioSource>().enabled = false;
                soundAudioSource[i].GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundVal");
            }
        }
    }

    public void SoundSliderValChange()
    {
        PlayerPrefs.SetFloat("SoundVal", soundSlider.GetComponent<Slider>().value);
        // Volume is written to all sources, including disabled ones, so they play at the new level
        // once enabled.
        for (int i = 0; i < soundAudioSource.Length; i++)
        {
            soundAudioSource[i].GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundVal");
        }
    }

    public void Setting_Back()
    {
        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        // Only the settings screen closes. The pause screen and timeScale stay as they were, so a
        // paused game stays paused.
        settingScreen.SetActive(false);
    }

    public void DayController()
    {

        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        // Light 0 is the value Start and Setting map back to this method on the next load.
        PlayerPrefs.SetInt("Light", 0);
        dayModeButton.SetActive(false);
        nightModeButton.SetActive(true);
        nightDirectionalLight.SetActive(true);
        dayDirectionalLight.SetActive(false);
        RenderSettings.ambientLight = nightAmbientColor;
        RenderSettings.fogColor = nightFogColor;
        // Both controllers use the same linear fog from 70 to 200 units. Only colours, skybox,
        // directional lights and headlights differ between them.
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = 70f;
        RenderSettings.fogEndDistance = 200f;
        RenderSettings.skybox = nightSkybox;
       
        for (int i = 0; i < carsHeadLights.Length; i++)
        {
            carsHeadLights[i].SetActive(true);
        }
    }

    public void NightController()
    {
        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        // Light 1 is the value Start and Setting map back to this method.
        PlayerPrefs.SetInt("Light", 1);
        dayModeButton.SetActive(true);
        nightModeButton.SetActive(false);
        nightDirectionalLight.SetActive(false);
        dayDirectionalLight.SetActive(true);
        RenderSettings.ambientLight = dayAmbientColor;
        RenderSettings.fogColor = dayFogColor;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = 70f;
        RenderSettings.fogEndDistance = 200f;
        RenderSettings.skybox = daySkybox;

        for(int i =0;i < carsHeadLights.Length;i++)
        {
            carsHeadLights[i].SetActive(false);
        }
    }


    public void Steer_Buttons()
    {
        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        // Steer 0 is read by Setting to show steerButton_Button. This method also activates
        // steer_Buttons and hides the accelerometer pair.
        PlayerPrefs.SetInt("Steer", 0);
        steer_Buttons.SetActive(true);
        steer_Accelorometer.SetActive(false);
        steerButton_Button.SetActive(true);
        steerButton_Accelerometer.SetActive(false);
    }

    public void Steer_Accelometer()
    {
        soundAudioSource[6].GetComponent<AudioSource>().PlayOneShot(buttonClick);
        // Steer 1 makes Setting show steerButton_Accelerometer. The four objects are the reverse
        // of Steer_Buttons.
        PlayerPrefs.SetInt("Steer", 1);
        steerButton_Accelerometer.SetActive(true);
        steer_Accelorometer.SetActive(true);
        steerButton_Button.SetActive(false);
        steer_Buttons.SetActive(false);
    }
}
