/*
 * Plays all game audio through one persistent instance. It uses a music source, a single sounds
 * source that plays one clip at a time, a timer source, and a growing pool of extra AudioSources
 * for short clips that may overlap. Each Sounds value maps to a clip through Clip, which every
 * play method uses. Volumes are read from GameData at start, with music and timer scaled by 0.25,
 * and the timer follows the sounds volume whenever it changes. The pause and resume calls cover
 * the sounds source, the timer and the pooled sources, but not the music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class SoundManager : MonoBehaviour {

	bool muted = false;
    /// <summary>
    /// Set only when PauseSoundsClip actually paused the sounds source, so ResumeSoundsClip does
    /// not unpause after a pause made elsewhere.
    /// </summary>
    private bool soundsIsPlaying = false;

    public AudioClip standardButton;
    public AudioClip badCup;
    public AudioClip goodCup;
    public AudioClip cupUp;
    public AudioClip cupDown;
    public AudioClip normalMoveCup_SuperSlow;
    public AudioClip normalMoveCup_Slow;
    public AudioClip normalMoveCup_NormalButSlow;
    public AudioClip normalMoveCup_NormalButFast;
    public AudioClip normalMoveCup_Fast;
    public AudioClip normalMoveCup_SuperFast;
    public AudioClip slowMoveCup_SuperSlow;
    public AudioClip slowMoveCup_Slow;
    public AudioClip slowMoveCup_NormalButSlow;
    public AudioClip slowMoveCup_NormalButFast;
    public AudioClip slowMoveCup_Fast;
    public AudioClip slowMoveCup_SuperFast;
    public AudioClip winRound;
    public AudioClip looseRound;
    public AudioClip pointer;
    public AudioClip setItem;
    public AudioClip buyItem;
    public AudioClip ticTac;
    public AudioClip star1;
    public AudioClip star2;
    public AudioClip star3;
    public AudioClip selectGameMode;
    public AudioClip selectLevel;
    public AudioClip coins;
    public AudioClip single_coin; 
    public AudioClip bonus_bubble; 
    public AudioClip bomb_explosion; 
    public AudioClip bonus_time; 
    public List<AudioClip> masterHappy;
    public List<AudioClip> masterSad;

    private float previousMusic;
    private float previousSounds;

    /// <summary>
    /// Music and timer play at a quarter of the stored level. GameData keeps music volume unscaled,
    /// so a stored 0.8 gives an AudioSource volume of 0.2.
    /// </summary>
    private float musicMultiplier = 0.25f;
    private float timerMultiplier = 0.25f; 

    public AudioSource music;
    public AudioSource sounds;
    public AudioSource timer;

    /// <summary>
    /// Idle sources ready for reuse, and sources still playing; PlayClipSound moves each source
    /// from the active list to the idle one when its clip ends.
    /// </summary>
    private List<AudioSource> inactiveSounds = new List<AudioSource>();
    private List<AudioSource> activeSounds = new List<AudioSource>();

    private static SoundManager _Instance;
    public static SoundManager Instance
    {
        get
        {
            // The first access finds the scene's SoundManager and keeps its object across scene
            // loads.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<SoundManager>();

                DontDestroyOnLoad(_Instance.gameObject);
            }

            return _Instance;
        }
    }
    void Awake()
    {
        // Any later SoundManager, such as one placed in a newly loaded scene, destroys itself and
        // leaves the first instance in charge.
        if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        sounds.volume = GameData.Instance.soundsVolume;
        music.volume = GameData.Instance.musicVolume * musicMultiplier;
        timer.volume = GameData.Instance.soundsVolume * timerMultiplier; 
        // Starts muted only when both stored volumes are zero.
        if (sounds.volume == 0 && music.volume == 0)
        {
            muted = true;
        }

        PlayBackgroundMusic();
    }

	public bool Muted
	{
		get{return muted;}
		set{muted = value;}
	}

	public void Mute()
	{
		// Toggles the mute state; muting saves the current volumes so unmuting can restore them.
		muted = !muted;

        if (muted)
        {
            previousMusic = music.volume;
            previousSounds = sounds.volume;

            music.volume = 0f;
            sounds.volume = 0f;
            timer.volume = 0f;

            // GameData receives the zeroed volumes, with music divided back by the multiplier so
            // it stays unscaled.
            GameData.Instance.soundsVolume = sounds.volume;
            GameData.Instance.musicVolume = music.volume / musicMultiplier;
        }
        else
        {
            // When both saved volumes are zero there is nothing to restore, so unmuting uses half
            // volume: music becomes 0.5 * 0.25 = 0.125.
            if (previousMusic == 0f && previousSounds == 0f)
            {
                music.volume = 0.5f * musicMultiplier;
                timer.volume = 0.5f * timerMultiplier; 
                sounds.volume = 0.5f;
            }
            else
            {
                music.volume = previousMusic;
                sounds.volume = previousSounds;
                // The timer's own volume is not saved, so it is rebuilt from the saved sounds
                // volume.
                timer.volume = previousSounds * timerMultiplier;
            }

            GameData.Instance.soundsVolume = sounds.volume;
            GameData.Instance.musicVolume = music.volume / musicMultiplier;
        }
    }

	public void PlayBackgroundMusic()
	{
		music.Play ();
	}

    void OnApplicationQuit()
    {
        // Only the mute flag is saved here.
        AEDatabase.SetBool("mute", muted);
    }

    public void PlayClip(Sounds clip)
    {
        // Reuses the oldest idle source when one exists. Otherwise PlayClipSound creates a new
        // child AudioSource, so the pool grows to the largest number of clips that have
        // overlapped.
        if (inactiveSounds.Count > 0)
        {
            AudioSource source = inactiveSounds[0];
            inactiveSounds.RemoveAt(0);
            StartCoroutine(PlayClipSound(clip, source));
        }
        else
        {
            StartCoroutine(PlayClipSound(clip));
        }
    }

    public IEnumerator PlayClipSound(Sounds clip, AudioSource _source = null)
    {
        AudioSource source;
        if (_source == null)
        {
            GameObject tmpAudio = new GameObject("TmpAudio");
            tmpAudio.transform.SetParent(this.transform);
            tmpAudio.transform.localPosition = Vector3.zero;
            source = tmpAudio.AddComponent<AudioSource>();
        }
        else
        {
            source = _source;
        }

        activeSounds.Add(source);

        source.clip = Clip(clip);
        // Each pooled play takes the sounds volume at the moment it starts.
        source.volume = sounds.volume;
        source.Play();

        // The source returns to the idle pool once the clip's length has passed.
        yield return new WaitForSeconds(source.clip.length);

        inactiveSounds.Add(source);
        activeSounds.Remove(source);
    }

    public void PauseSounds()
    {
        sounds.Pause();
        timer.Pause(); 
        for (int i = 0; i < activeSounds.Count; i++)
        {
            activeSounds[i].Pause();
        }
    }

    public void ResumeSounds()
    {
        sounds.UnPause();
        timer.UnPause();
        for (int i = 0; i < activeSounds.Count; i++)
        {
            activeSounds[i].UnPause();
        }
    }

    public void PlaySoundsClip(Sounds clip)
    {
        AudioClip newClip = Clip(clip);
        // The same clip is not restarted while it is still assigned; StopSounds clears the clip so
        // it can be played again from the start.
        if(sounds.clip != newClip)
        {
            sounds.clip = newClip; 
            sounds.Play();
        }
    }

    /// <summary>
    /// The timer follows at a quarter of the sounds volume, so 0.8 gives a timer volume of 0.2.
    /// Unlike Mute, this method does not write to GameData.
    /// </summary>
    public void ChangeSoundsVolume(float volume)
    {
        sounds.volume = volume;
        timer.volume = volume * timerMultiplier; 
    }

    public void PlayTiming()
    {
        timer.Play();
    }

    public void StopSounds()
    {
        sounds.Stop();
        sounds.clip = null;
    }

    public void StopTiming()
    {
        timer.Stop();
    }

    public void PauseSoundsClip()
    {
        if(sounds.isPlaying)
        {
            soundsIsPlaying = true; 
            sounds.Pause();
        }
    }

    public void ResumeSoundsClip()
    {
        if(soundsIsPlaying && sounds.clip != null)
        {
            soundsIsPlaying = false;
            sounds.UnPause();
        }
    }

    public AudioClip Clip(Sounds sound)
    {
        AudioClip clip = null; 
        // Values without a case return null.
        switch (sound)
        {
            case Sounds.badCup:
                clip = badCup;
                break; 
            case Sounds.cupDown:
                clip = cupDown;
                break;
            case Sounds.normalCupMoveSuperSlow:
                clip = normalMoveCup_SuperSlow;
                break;
            case Sounds.normalCupMoveSlow:
                clip = normalMoveCup_Slow;
                break;
            case Sounds.normalCupMoveNormalButSlow:
                clip = normalMoveCup_NormalButSlow;
                break;
            case Sounds.normalCupMoveNormalButFast:
                clip = normalMoveCup_NormalButFast;
                break;
            case Sounds.normalCupMoveFast:
                clip = normalMoveCup_Fast;
                break;
            case Sounds.normalCupMoveSuperFast:
                clip = normalMoveCup_SuperFast;
                break;
            case Sounds.slowCupMoveSuperSlow:
                clip = slowMoveCup_SuperSlow;
                break;
            case Sounds.slowCupMoveSlow:
                clip = slowMoveCup_Slow;
                break;
            case Sounds.slowCupMoveNormalButSlow:
                clip = slowMoveCup_NormalButSlow;
                break;
            case Sounds.slowCupMoveNormalButFast:
                clip = slowMoveCup_NormalButFast;
                break;
            case Sounds.slowCupMoveFast:
                clip = slowMoveCup_Fast;
                break;
            case Sounds.slowCupMoveSuperFast:
                clip = slowMoveCup_SuperFast;
                break;
            case Sounds.cupUp:
                clip = cupUp;
                break;
            case Sounds.goodCup:
                clip = goodCup;
                break;
            case Sounds.looseRound:
                clip = looseRound;
                break;
            case Sounds.masterHappy:
                // Happy lines are drawn without replacement through GetRandomMasterHappy, while
                // sad lines are drawn uniformly each time and may repeat.
                clip = GetRandomMasterHappy();
                break;
            case Sounds.masterSad:
                clip = masterSad[Random.Range(0, masterSad.Count)];
                break;
            case Sounds.standardButton:
                clip = standardButton;
                break;
            case Sounds.winRound:
                clip = winRound;
                break;
            case Sounds.pointer:
                clip = pointer;
                break;
            case Sounds.setItem:
                clip = setItem;
                break;
            case Sounds.buyItem:
                clip = buyItem;
                break;
            case Sounds.ticTac:
                clip = ticTac;
                break;
            case Sounds.star1:
                clip = star1;
                break;
            case Sounds.star2:
                clip = star2;
                break;
            case Sounds.star3:
                clip = star3;
                break;
            case Sounds.selectGameMode:
                clip = selectGameMode;
                break;
            case Sounds.selectLevel:
                clip = selectLevel;
                break;
            case Sounds.coins:
                clip = coins;
                break;
            case Sounds.singleCoin:
                clip = single_coin;
                break;
            case Sounds.bonusBubble:
                clip = bonus_bubble;
                break;
            case Sounds.bombExplosion:
                clip = bomb_explosion;
                break;
            case Sounds.bonus_tick_tack:
                clip = bonus_time;
                break;
        }
        return clip;
    }

    private List<AudioClip> tmpMasterHappySounds = new List<AudioClip>();

    private AudioClip GetRandomMasterHappy()
    {
        // The bag is refilled from masterHappy only when it is empty, so with three clips each
        // plays once before any repeat. The last clip of one round can still come first in the
        // next.
        if(tmpMasterHappySounds.Count == 0)
        {
            tmpMasterHappySounds.AddRange(masterHappy);
        }

        // Random.Range with int arguments excludes the upper bound, so the index always falls
        // inside the list.
        AudioClip clip = tmpMasterHappySounds[Random.Range(0, tmpMasterHappySounds.Count)];
        tmpMasterHappySounds.Remove(clip);
        return clip;
    }

    public float ClipLength(Sounds clip)
    {
        // For masterHappy this call also draws a clip from the bag and removes it.
        return Clip(clip).length; 
    }
}
