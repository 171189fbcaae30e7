/*
 * Stores a clip for PlaySound and, on click, asks the parent Game to show a master answer. The
 * Game is found on first click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MasterAnimation : MonoBehaviour, IPointerClickHandler
{
    Sounds clipToPlay;
    Game game;

    public void SetSound(Sounds clip)
    {
        clipToPlay = clip;
    }

    public void PlaySound()
    {
        SoundManager.Instance.PlayClip(clipToPlay);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("click");
        if (game == null)
            game = GetComponentInParent<Game>();

        game.ShowMasterAnswer();
    }
}
