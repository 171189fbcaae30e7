/*
 * Keeps one animated character matching GameData's difficulty, swapping the prefab and its parent
 * position when that difficulty changes. The win, lose and mixing calls drive the prefab's
 * Animator. Awake must fill the position array before SetAnimation runs, and the Animate methods
 * do nothing until a prefab has been loaded.
 */
using System.Collections;
using UnityEngine;

public class Animations : MonoBehaviour
{
    private static Animations _Instance;
    public Sounds goodChoice;
    public Sounds badChoice;

    public Transform monkeyPosition;
    public Transform capybaraPosition;
    public Transform anteaterPosition;

    private GameObject[] positions = new GameObject[3];

    private Animator animator;
    private MasterAnimation currentAnimation;
    /// <summary>
    /// Starts as none so the first call loads a prefab for any other difficulty.
    /// </summary>
    private DifficultyLevel currentDifficulty = DifficultyLevel.none;
    private string masterAnimationFolder = "MasterAnimations/";

    public static Animations Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Found with FindObjectOfType and cached; if none exists it returns null and
                // searches again on the next access.
                _Instance = FindObjectOfType<Animations>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        positions[0] = monkeyPosition.gameObject;
        positions[1] = capybaraPosition.gameObject;
        positions[2] = anteaterPosition.gameObject;
    }

    public void SetAnimation(DifficultyLevel level)
    {
        // Only a change in GameData's difficulty reloads; repeated calls at the same level return
        // at once.
        if (currentDifficulty != GameData.Instance.difficultyLevel)
        {
            currentDifficulty = GameData.Instance.difficultyLevel;
            if (currentAnimation)
            {
                DestroyImmediate(currentAnimation.gameObject);
            }
            // Runs after the old instance is destroyed immediately, so its assets are no longer
            // referenced and can be freed before the next prefab loads.
            Resources.UnloadUnusedAssets();

            Transform position = null;
            switch (GameData.Instance.difficultyLevel)
            {
                case DifficultyLevel.monkey:
                    position = monkeyPosition;
                    break;
                case DifficultyLevel.capybara:
                    position = capybaraPosition;
                    break;
                case DifficultyLevel.anteater:
                    position = anteaterPosition;
                    break;
            }
            EnablePropoerPosition(position.gameObject);
            // The prefab path is the folder plus the enum name, for example
            // "MasterAnimations/monkey" for the monkey level.
            LoadAnimation(GameData.Instance.difficultyLevel.ToString(), position);

        }
    }
    private void EnablePropoerPosition(GameObject position)
    {
        for (int i = 0; i < positions.Length; i++)
        {
            if (positions[i] == position)
            {
                positions[i].SetActive(true);
            }
            else
            {
                positions[i].SetActive(false);
            }
        }
    }
    private void LoadAnimation(string animName, Transform animationParent)
    {
        GameObject go = (Instantiate(Resources.Load(masterAnimationFolder + animName)) as GameObject);
        currentAnimation = go.GetComponent<MasterAnimation>();
        Transform t = go.transform;
        t.SetParent(animationParent);
        // Zero local position and unit scale place the character exactly on its parent's anchor,
        // whatever the prefab was saved with.
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        animator = go.GetComponent<Animator>();
    }

    public void AnimateMixing(bool isMixing)
    {
        if (animator != null) animator.SetBool("mixing", isMixing);
    }

    public IEnumerator AnimateWin()
    {
        if (animator != null)
        {
            // Callers can yield on this to wait for the win state and its sound; with no animator
            // it ends at once.
            yield return StartCoroutine(WaitForAnimationAndSoundFinish("win", goodChoice));
        }
    }

    public IEnumerator AnimateLoose()
    {
        if (animator != null)
        {
            yield return StartCoroutine(WaitForAnimationAndSoundFinish("loose", badChoice));
        }
    }

    private IEnumerator WaitForAnimationAndSoundFinish(string stateName, Sounds clip)
    {
        currentAnimation.SetSound(clip);
        yield return StartCoroutine(Functions.WaitForTriggeredAnimationComplete(animator, stateName));
    }
}
