/*
 * On click, finds the parent Game if not yet cached and asks it to show a master answer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MasterClick : MonoBehaviour, IPointerClickHandler {

    Game game;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (game == null)
            game = GetComponentInParent<Game>();

        game.ShowMasterAnswer();
    }
}
