/*
 * On each enable, sets up the win window: it marks the parent Game's window as visible, binds the
 * home button to GameManager's finish delegate, shows the money total, and starts every star's
 * looping animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinGameWindow : MonoBehaviour {

	public Text totalGold;
	public Button btn_home;
	public Image background_green;
	public Star[] stars;

	private Game game;

	void Awake(){
		// Cached in Awake because OnEnable uses it immediately.
		game=GetComponentInParent<Game>();
	}

	// Use this for initialization
	void OnEnable () {
		game.windowVisible=true;
		SetHomeButton(GameManager.Instance.functionToFinishGame);

		totalGold.text=GameData.Instance.moneyAmount.ToString();

		for(int i=0;i<stars.Length;i++){
			stars[i].GetComponent<Image>().sprite=SpritesReferences.Instance.GetOther(SpritesReferences.OtherType.star);
			StartCoroutine(stars[i].StartStarAnimationWithDealy());
		}

		// The green sprite loads only when none is already assigned.
		if(background_green.sprite == null){
			Sprite gs=SpritesReferences.Instance.GetOther(SpritesReferences.OtherType.green);
			background_green.sprite=gs;
		}
	}

	void SetHomeButton(GameManager.BtnDelegate btn){
		if(btn!=null){
			// Clearing first stops listeners from piling up across repeated enables; a null
			// delegate leaves the old ones in place.
			btn_home.onClick.RemoveAllListeners();
			btn_home.onClick.AddListener(()=>{
				btn();
			});
		}
	}

}
