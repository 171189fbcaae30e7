/*
 * Pause and options window for a running game. Enabling it freezes time with timeScale, marks the
 * parent Game's window as visible, pauses both the SoundManager and the game's mixer, and points
 * the home button at the GameManager route that fits the current game mode. The volume sliders
 * write straight into GameData and the sound objects, and mute is set only when both sliders are
 * zero. BackToGame or Escape restores time and resumes sound. OnDisable only restores time and
 * clears the visible flag, so the window's active state is what drives the pause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameOptions : MonoBehaviour
{
    public Image right_wing;
    public Image left_wing;
    public Image btn_sound;
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite home_levels;
    public Sprite home_menu;
    public Button btn_main_menu;
    public GameObject start;
    public GameObject sounds;
    public Slider soundsSlider;
    public Slider musicSlider;
    Image btn_menu_image;
    Game game;
    float musicMultiplier = 0.25f;

    private void Awake()
    {
        // Caches the button's Image and the parent Game, which OnEnable needs; Awake runs before
        // the first OnEnable.
        btn_menu_image = btn_main_menu.GetComponent<Image>();
        game = GetComponentInParent<Game>();
    }

    private void OnEnable()
    {
        Time.timeScale = 0;
        game.windowVisible = true;
        SoundManager.Instance.PauseSounds();
        game.mixer.PauseSounds();

        // Wing sprites are fetched from SpritesReferences only when either one is unset, so later
        // openings reuse them.
        if (right_wing.sprite == null || left_wing.sprite == null)
        {
            right_wing.sprite = SpritesReferences.Instance.GetOther(SpritesReferences.OtherType.options_right_wing);
            left_wing.sprite = SpritesReferences.Instance.GetOther(SpritesReferences.OtherType.options_left_wing);
        }

        // Every opening starts on the start panel with the sounds panel hidden.
        SetCurrentOptions(false);
        soundsSlider.value = GameData.Instance.soundsVolume;
        musicSlider.value = GameData.Instance.musicVolume;

        // Normal levels, and challenge levels not launched from the menu, return to the level map.
        // Other modes get the menu sprite, and daily mode has its own menu target.
        if (GameData.Instance.gameMode == GameMode.normal ||(GameData.Instance.gameMode == GameMode.challenge && !GameData.Instance.loadFromMenu))
        {
            btn_menu_image.sprite = home_levels;
            SetHomeButton(GameManager.Instance.GoHomeLevels);
        }
        else
        {
            btn_menu_image.sprite = home_menu;
            if (GameData.Instance.gameMode == GameMode.daily)
            {
                SetHomeButton(GameManager.Instance.GoHomeDailyMenu);
            }
            else
            {
                SetHomeButton(GameManager.Instance.GoHomeMenu);
            }
        }
    }

    /// <summary>
    /// Passing true shows the sounds panel and hides the start panel; false does the reverse.
    /// </summary>
    private void SetCurrentOptions(bool sound)
    {
        start.SetActive(!sound);
        sounds.SetActive(sound);
    }

    private void OnDisable()
    {
        // Time is reset even when the window is closed some other way, but sounds resume only
        // through BackToGame.
        Time.timeScale = 1.0f;
        game.windowVisible = false;
    }

    public void BackToGame()
    {
        Time.timeScale = 1.0f;
        SoundManager.Instance.ResumeSounds();
        game.mixer.ResumeSounds();
        gameObject.SetActive(false);
    }

    void ChangeBtnSoundColor()
    {
        if (SoundManager.Instance.Muted)
            btn_sound.sprite = soundOff;
        else
            btn_sound.sprite = soundOn;
    }

    public void Volume()
    {
        // The sprite is re-read after Mute, so the button shows whatever state Mute leaves behind.
        SoundManager.Instance.Mute();
        ChangeBtnSoundColor();
    }

    /// <summary>
    /// A null delegate keeps the previous listener. Otherwise old listeners are cleared first, so
    /// repeated openings do not stack handlers.
    /// </summary>
    void SetHomeButton(GameManager.BtnDelegate btn)
    {
        if (btn != null)
        {
            btn_main_menu.onClick.RemoveAllListeners();
            btn_main_menu.onClick.AddListener(() => btn());
        }
    }

    public void Music()
    {
        GameData.Instance.musicVolume = musicSlider.value;
        // Music plays at a quarter of the slider value, so a slider at 0.8 gives a volume of 0.2.
        SoundManager.Instance.music.volume = musicSlider.value * musicMultiplier;
        // Muted is true only when both sliders read exactly zero.
        if (musicSlider.value == 0 && soundsSlider.value == 0)
            SoundManager.Instance.Muted = true;
        else
            SoundManager.Instance.Muted = false;
    }

    public void Sounds()
    {
        GameData.Instance.soundsVolume = soundsSlider.value;
        SoundManager.Instance.ChangeSoundsVolume(soundsSlider.value);
        // Sound volume goes both to the global SoundManager and to the Game's own sounds.
        game.ChangeSoundsVolume(soundsSlider.value);
        if (musicSlider.value == 0 && soundsSlider.value == 0)
            SoundManager.Instance.Muted = true;
        else
            SoundManager.Instance.Muted = false;
    }

    void Update()
    {
        // Escape acts the same as the back button.
        if (Input.GetKeyDown(KeyCode.Escape))
            BackToGame();
    }
}
