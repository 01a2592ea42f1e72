using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Single manager kept across scene loads. It holds sounds, settings, progress, the camera
/// reference and Amplitude events.
/// </summary>
public class SC_GameManager : MonoBehaviour
{

    public static SC_GameManager instance = null;

    private Canvas victoryScreen;
    private Canvas defeatScreen;
    private SC_RotateCamera rotateCameraReference;
    private SC_LevelMenuManager levelMenuManagerReference;

    public AudioSource buttonSound;
    public AudioSource cancelSound;
    public AudioSource resetSound;
    public AudioSource wheelSound;
    public AudioSource impossibleWallSound;
    public AudioSource impossibleWheelSound;
    public AudioSource objectiveSound;
    public AudioSource lvlCompleteSound;

    public List<bool> levelCleared = new List<bool>();
    public bool soundsStatus = true;
    public bool musicStatus = true;
    public bool english;
    public int lastlevel;

    private float NbReload = 0;

    void Awake()
    {
        //We check if an instance of the game manager already exist or not
        if (instance == null)
        {
            //If not, we set this script as the script of reference or listener for the whole game
            instance = this;
        }
        else if (instance != this)
        {
            //If yes this one is deleted
            Destroy(gameObject);
        }

        // A missing Language key reads as 0, so English is on only for an explicit 1.
        if (PlayerPrefs.GetInt("Language") == 1)
        {
            english = true;
        }
        else
        {
            english = false;
        }

        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }


    public void ManagerLvlAmpli()
    {

        Dictionary<string, object> eventProperties = new Dictionary<string, object>();

        // Logs the build index minus 2: a scene at index 5 logs Lvl 3.
        eventProperties.Add("Lvl", Application.loadedLevel - 2);
        // Nothing shown resets NbReload, so it totals restarts across all levels while the manager
        // lives.
        eventProperties.Add("RestartNumber", NbReload);

        Amplitude.Instance.logEvent("NunberRestartByLvl", eventProperties);

    }

    public void LvlMaxPlayAmpli(int level)
    {

        Dictionary<string, object> eventProperties = new Dictionary<string, object>();

        eventProperties.Add("Lvlplay", level);

        Amplitude.Instance.logEvent("LevelSelectionner", eventProperties);

    }

    public void RotateSwap()
    {
        rotateCameraReference.Rotate();
    }

    void Update()
    {
        //Debug line to check the menu swap, can be usefull later to help player success level
        if (Input.GetKeyDown("f"))
        {
            // Needs SetRotateCameraReference to have run in this scene.
            rotateCameraReference.Rotate();
        }
    }

    //This function erase all prefs for the user progress
    public void ResetProgress()
    {
        // Also clears LastLevel and Language, not just level progress.
        PlayerPrefs.DeleteAll();
    }

    //This function activate the victory screen
    public void Victory()
    {
        // Grows from scale 0 to 1 over 0.5 s. SetVictoryScreen must have been called first.
        victoryScreen.enabled = true;
        victoryScreen.transform.localScale = Vector3.zero;
        victoryScreen.transform.DOScale(1, 0.5f);
    }

    public void ReloadLevel()
    {
        // Raised before logging, so the first restart logs 1.
        NbReload += 1;
        Application.LoadLevel(Application.loadedLevel);
        ManagerLvlAmpli();
    }

    public void LoadLevelExact(string levelToLoad)
    {
        SceneManager.LoadScene(levelToLoad);
    }

    public void LoadLevel(int levelToLoad)
    {
        PlayerPrefs.SetInt("LastLevel", levelToLoad);
        // Scenes are loaded by name: level 4 loads "Lvl4".
        LoadLevelExact("Lvl" + levelToLoad);
        LvlMaxPlayAmpli(levelToLoad);
    }

    public void LoadLastLevel()
    {
        // A missing, zero or negative LastLevel falls back to Lvl1.
        if (PlayerPrefs.GetInt("LastLevel", 0) <= 0)
        {
            LoadLevelExact("Lvl" + 1);
        }
        else
        {
            LoadLevelExact("Lvl" + PlayerPrefs.GetInt("LastLevel"));
        }
    }

    public void LoadNextLevel()
    {
        //if there is level after the load it or load level 0
        if (Application.loadedLevel < Application.levelCount - 1)
        {
            PlayerPrefs.SetInt("LastLevel", Application.loadedLevel - 1);
            // The load finishes after this frame, so loadedLevel is still the old index. From
            // index 4 it loads 5 and logs PlayNextlvl 3 and LvlBefore 2.
            SceneManager.LoadScene(Application.loadedLevel + 1);
            LoadNextLevelAmpli(Application.loadedLevel - 1);
        }
        else
        {
            // After the last scene in the build, play wraps to index 0.
            SceneManager.LoadScene(0);
        }
    }

    public void LoadNextLevelAmpli(int level)
    {

        Dictionary<string, object> eventProperties = new Dictionary<string, object>();

        eventProperties.Add("LvlBefore", Application.loadedLevel - 2);
        eventProperties.Add("PlayNextlvl", level);

        Amplitude.Instance.logEvent("NextLevel", eventProperties);

    }

    //Change the mute status
    public void SetSoundsStatus(bool newSoundsStatus)
    {
        soundsStatus = newSoundsStatus;
    }

    //Return what is the sound status
    public bool GetSoundsStatus()
    {
        return soundsStatus;
    }

    //Refresh the value of the Canvas
    public void SetVictoryScreen(Canvas newVictoryScreen)
    {
        victoryScreen = newVictoryScreen;
    }

    //Refresh the value of the Canvas
    public void SetDefeatScreen(Canvas newDefeatScreen)
    {
        defeatScreen = newDefeatScreen;
    }

    //Refresh the reference to the rotating camera
    public void SetRotateCameraReference(SC_RotateCamera newRotateCamera)
    {
        rotateCameraReference = newRotateCamera;
    }

    //Refresh the reference to the level menu manager
    public void SetLevelMenuManager(SC_LevelMenuManager newLevelMenuManager)
    {
        levelMenuManagerReference = newLevelMenuManager;
    }

    //Change the music status
    public void SetMusicStatus(bool newMusicStatus)
    {
        musicStatus = newMusicStatus;
    }

    //Return what is the music status
    public bool GetMusicStatus()
    {
        return musicStatus;
    }

    //Return the objet reference called rotateCameraReference
    public SC_RotateCamera GetrotateCameraRef()
    {
        return rotateCameraReference;
    }

    //Change the mute status
    public void ToggleSoundStatus()
    {
        // Flips only the flag. AudioListener.volume follows it when SC_RotateCamera starts.
        soundsStatus = !soundsStatus;
    }

}
