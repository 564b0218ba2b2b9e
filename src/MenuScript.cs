/*
 * Drives the main menu. It plays looping menu music, loads the stored volumes into the two
 * sliders, numbers the level-select buttons and hides those past numLevels, and sends button
 * clicks to scene loads or panel switches. The slider handlers use the audio sources that Start
 * creates, so they do nothing until Start has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{

    public AudioClip menuMusic;
    public AudioClip testSound;

    public Slider MenuVolume;
    public Slider SoundVolume;

    private AudioSource musicSource;
    private AudioSource soundSource;

    public GameObject LevelPanel;
    public GameObject MenuPanel;

    public Text[] buttonLabels;
    public int numLevels = 10;

    /// <summary>
    /// False until Start has set the sliders, so the handlers they fire meanwhile are skipped.
    /// </summary>
    private bool initialized = false;


    // Start is called before the first frame update
    void Start()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.clip = menuMusic;

        musicSource.volume = GameSettings.MusicVolume;
        musicSource.loop = true;
        musicSource.Play();

        soundSource = gameObject.AddComponent<AudioSource>();
        soundSource.clip = testSound;
        soundSource.volume = GameSettings.SoundVolume;

        if (MenuVolume.value != GameSettings.MusicVolume) // these tell which slider was changed, so if it's already at the setting, don't mess with the others.
        {
            MenuVolume.value = GameSettings.MusicVolume; 
        }
        if (SoundVolume.value != GameSettings.SoundVolume)
        {
            SoundVolume.value = GameSettings.SoundVolume;
        }

        initialized = true;

        for(int i=0; i<buttonLabels.Length; i++)
        {
            buttonLabels[i].text = (i + 1).ToString();
            buttonLabels[i].color = Color.white; // I keep screwing this up.
        }

        // Hides each button by deactivating its label's parent. For example, 12 labels with
        // numLevels 10 hides buttons 11 and 12, while a numLevels at or above the label count
        // hides none.
        for(int i=numLevels; i<buttonLabels.Length; i++)
        {
            buttonLabels[i].transform.parent.gameObject.SetActive(false);
        }
    }

    public void OnSoundChanged(float value)
    {
        if (!initialized) return;
        soundSource.volume = value;
        GameSettings.SoundVolume = value;

        // Playing the test clip on each change lets the new volume be heard straight away.
        soundSource.Play();
    }

    public void OnMusicChanged(float value)
    {
        if (!initialized) return;
        musicSource.volume = value;
        GameSettings.MusicVolume = value;
    }

    public void OnPlay()
    {
        SceneManager.LoadScene("GameScene", LoadSceneMode.Single);
    }

    public void OnExit()
    {
        Application.Quit();
    }

    public void OnMenu()
    {
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
    }

    public void StartAtLevel(int level)
    {
        // Buttons pass the one-based number shown on their label, while GameManager uses
        // startLevel as a zero-based index into its levels list, so button 1 starts levels[0].
        GameSettings.startLevel = level - 1;
        OnPlay();
    }

    public void ShowLevel()
    {
        // The two panels are always switched as a pair, so only one of level select and main menu
        // is visible.
        LevelPanel.SetActive(true);
        MenuPanel.SetActive(false);
    }

    public void ShowMenu()
    {
        LevelPanel.SetActive(false);
        MenuPanel.SetActive(true);
    }
}
