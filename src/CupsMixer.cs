/*
 * Shuffles the active cups under a RectTransform by swapping two randomly chosen cups at a time
 * along opposite arcs, with sound that follows the game's speed step. MixCups runs the requested
 * number of swaps one after another through MoveCupsHorizontal. It then stops the audio, starts
 * the answer timer in GameData and restores the move-time multiplier captured in Awake. Two
 * AudioSources play together but only one has nonzero volume, and normalSound records which one.
 * Counters on the last direction and last pair limit how often either repeats in a row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CupsMixer : MonoBehaviour
{
    /// <summary>
    /// Both sources are started together in PlaySounds, so switching between the normal and slow
    /// clip only changes volumes and the two stay in sync.
    /// </summary>
    public AudioSource normalAudio;
    public AudioSource slowAudio;

    /// <summary>
    /// Pair picked for the current swap; GetRandomChildren clears and refills it, so its previous
    /// contents are copied to lastChildren first.
    /// </summary>
    List<RectTransform> children = new List<RectTransform>();

    CupMoveDirection cupMoveDirection;
    CupMoveDirection lastDirection;
    int theSamedirectionCounter;

    bool normalSound = true;

    /// <summary>
    /// Value of GameData's multiplier at Awake; written back when MixCups ends, so a change made to
    /// the multiplier during a mix lasts only for that mix.
    /// </summary>
    int startMoveHorizontalMultiplier;

    RectTransform[] lastChildren;
    int theSameChildrenCounter;

    void Awake()
    {
        startMoveHorizontalMultiplier = GameData.Instance.moveHorizontalyMultiplier;
    }

    // Use this for initialization
    void Start()
    {
        MovingCupsNormalSound();
        SetCupsMovingSound();
    }

    /// <summary>
    /// Each swap is awaited before the next starts, and its duration is read anew on each
    /// iteration: moveTimeHorizontaly 0.3 with multiplier 2 gives 0.6 s per swap.
    /// </summary>
    public IEnumerator MixCups(RectTransform cupsToMove, int moves)
    {
        // nextLevel is consumed here: it is cleared and the clips are re-chosen for the new speed
        // step; otherwise the previous clips are reused.
        if (GameManager.Instance.nextLevel)
        {
            GameManager.Instance.nextLevel = false;
            SetCupsMovingSound();

        }

        PlaySounds();
        for (int i = 0; i < moves; i++)
        {
            yield return StartCoroutine(MoveCupsHorizontal(cupsToMove, GameData.Instance.childList, GameData.Instance.moveTimeHorizontaly * GameData.Instance.moveHorizontalyMultiplier));
        }
        

        MovingCupsNormalSound();
        StopSounds();

        GameData.Instance.clickTime = 0;
        GameData.Instance.isTiming = true;
        GameData.Instance.moveHorizontalyMultiplier = startMoveHorizontalMultiplier;
        SoundManager.Instance.PlayTiming();
    }

    /// <summary>
    /// Steps 1 to 6 pick clip pairs from slowest to fastest; any other step leaves both clips as
    /// they were.
    /// </summary>
    void SetCupsMovingSound()
    {
        switch (GameData.Instance.MovingCupSpeedStep())
        {
            case 1:
                normalAudio.clip = SoundManager.Instance.Clip(Sounds.normalCupMoveSuperSlow);
                slowAudio.clip = SoundManager.Instance.Clip(Sounds.slowCupMoveSuperSlow);
                break;

            case 2:
                normalAudio.clip = SoundManager.Instance.Clip(Sounds.normalCupMoveSlow);
                slowAudio.clip = SoundManager.Instance.Clip(Sounds.slowCupMoveSlow);
                break;

            case 3:
                normalAudio.clip = SoundManager.Instance.Clip(Sounds.normalCupMoveNormalButSlow);
                slowAudio.clip = SoundManager.Instance.Clip(Sounds.slowCupMoveNormalButSlow);
                break;

            case 4:
                normalAudio.clip = SoundManager.Instance.Clip(Sounds.normalCupMoveNormalButFast);
                slowAudio.clip = SoundManager.Instance.Clip(Sounds.slowCupMoveNormalButFast);
                break;

            case 5:
                normalAudio.clip = SoundManager.Instance.Clip(Sounds.normalCupMoveFast);
                slowAudio.clip = SoundManager.Instance.Clip(Sounds.slowCupMoveFast);
                break;

            case 6:
                normalAudio.clip = SoundManager.Instance.Clip(Sounds.normalCupMoveSuperFast);
                slowAudio.clip = SoundManager.Instance.Clip(Sounds.slowCupMoveSuperFast);
                break;
        }
    }

    public void MovingCupsSlowSlound()
    {
        normalAudio.volume = 0;
        slowAudio.volume = GameData.Instance.soundsVolume;
        normalSound = false;
    }

    void MovingCupsNormalSound()
    {
        normalAudio.volume = GameData.Instance.soundsVolume;
        slowAudio.volume = 0;
        normalSound = true;
    }

    void PlaySounds()
    {
        normalAudio.Play();
        slowAudio.Play();
    }

    void StopSounds()
    {
        normalAudio.Stop();
        slowAudio.Stop();
    }

    public void PauseSounds()
    {
        normalAudio.Pause();
        slowAudio.Pause();
    }

    public void ResumeSounds()
    {
        normalAudio.UnPause();
        slowAudio.UnPause();
    }

    /// <summary>
    /// Only the audible source takes the new volume, so the muted one stays at 0 and the normal or
    /// slow choice is kept.
    /// </summary>
    public void ChangeSoundsVolume(float volume)
    {
        if(normalSound)
        {
            normalAudio.volume = volume;
        }
        else
        {
            slowAudio.volume = volume;
        }
    }

    /// <summary>
    /// With fewer than two active cups nothing moves and the coroutine ends at once, though a
    /// direction is still drawn.
    /// </summary>
    IEnumerator MoveCupsHorizontal(RectTransform parent, List<RectTransform> list, float moveTime)
    {
        Functions.AddChildrenToList(parent, list);

        SetMoveDirection();

        if (list.Count >= 2)
        {

            lastChildren = children.ToArray();
            GetRandomChildren(list, children, 2);

            if (lastChildren.Length == 2)
            {
                if ((lastChildren[0] == children[0] && lastChildren[1] == children[1]) || (lastChildren[1] == children[0] && lastChildren[0] == children[1]))
                {
                    theSameChildrenCounter++;
                    // The counter reaches 3 on the third consecutive repeat, so pair A-B drawn
                    // four times in a row triggers the redraw on the fourth.
                    if (theSameChildrenCounter > 2)
                    {
                        // Removing one cup of the repeated pair forces a different pair, but only
                        // when a third cup exists (the list has already lost the picked pair). With
                        // exactly two cups the same pair is kept.
                        if (list.Count > 0)
                        {
                            theSameChildrenCounter = 0;
                            // The first draw removed the picked pair from list, so it is refilled;
                            // dropping lastChildren[0] keeps that cup out of the redraw, e.g. cups
                            // A, B, C with repeated A-B redraw from B and C.
                            Functions.AddChildrenToList(parent, list);
                            list.Remove(lastChildren[0]);
                            GetRandomChildren(list, children, 2);
                        }
                    }
                }
                else
                {
                    theSameChildrenCounter = 0;
                }
            }

            RectTransform cup1 = children[0];
            RectTransform cup2 = children[1];

            Vector3 startCup1Pos = cup1.localPosition;
            Vector3 startCup2Pos = cup2.localPosition;

            // cup2, made last sibling, draws over the other cups and cup1, made first, draws under
            // them; cup1 arcs up and cup2 arcs down, so they pass at different heights. Both
            // coroutines step by the same time and frame delta, so awaiting cup2 alone also covers
            // cup1.
            if (cupMoveDirection == CupMoveDirection.left)
            {
                cup2.SetAsLastSibling();

                cup1.SetAsFirstSibling();

                StartCoroutine(Functions.MoveObjectLocaly(cup1, startCup1Pos, startCup2Pos, Vector3.up, moveTime));

                yield return StartCoroutine(Functions.MoveObjectLocaly(cup2, startCup2Pos, startCup1Pos, Vector3.down, moveTime));

            }
            else if (cupMoveDirection == CupMoveDirection.right)
            {
                cup1.SetAsLastSibling();

                cup2.SetAsFirstSibling();

                StartCoroutine(Functions.MoveObjectLocaly(cup1, startCup1Pos, startCup2Pos, Vector3.down, moveTime));

                yield return StartCoroutine(Functions.MoveObjectLocaly(cup2, startCup2Pos, startCup1Pos, Vector3.up, moveTime));

            }

        }
    }

    void SetMoveDirection()
    {
        CupMoveDirection randomDirection = (CupMoveDirection)(Random.value < 0.5f ? 1 : 0);

        lastDirection = cupMoveDirection;
        if (randomDirection == lastDirection)
        {
            theSamedirectionCounter++;
            // Third consecutive repeat flips the direction: with previous right and draws right,
            // right, right, the counter goes 1, 2, 3 and the third becomes left, so no direction
            // occurs more than three times in a row.
            if (theSamedirectionCounter > 2)
            {
                switch (randomDirection)
                {
                    case CupMoveDirection.left:
                        randomDirection = CupMoveDirection.right;
                        break;

                    case CupMoveDirection.right:
                        randomDirection = CupMoveDirection.left;
                        break;
                }
                theSamedirectionCounter = 0;
            }
        }
        else
        {
            theSamedirectionCounter = 0;
        }

        cupMoveDirection = randomDirection;
    }

    /// <summary>
    /// Removes each pick from listFrom so no cup is chosen twice; listFrom needs at least
    /// childrenCount items, since indexing an emptied list throws.
    /// </summary>
    void GetRandomChildren(List<RectTransform> listFrom, List<RectTransform> listTo, float childrenCount)
    {
        listTo.Clear();
        for (int i = 0; i < childrenCount; i++)
        {
            RectTransform cup = listFrom[Random.Range(0, listFrom.Count)];
            listFrom.Remove(cup);
            listTo.Add(cup);
        }
    }
}
