/*
 * Turns enum choices into sprite asset names and loads those sprites from Resources subfolders
 * through a single scene instance. Each Get*Name casts its enum to int and indexes a parallel name
 * array, and the matching Get* prepends the folder and calls Resources.Load. When the named sprite
 * is missing, background, board and cup loads retry with the standard name held in GameData, while
 * ribbon and other loads return null.
 */
using UnityEngine;

public class SpritesReferences : MonoBehaviour {

	private const string backgroundsFolder="Backgrounds/";
	private const string boardsFolder="Boards/";
	private const string ribbonsFolder="Ribbons/";
	private const string cupsFolder="Cups/";
	private const string otherFolder="Other/";

	public enum GameType {
		normal,
		challenge,
		daily
	}

	public enum BoardType {
		board1,
		board2,
		board3,
		board4,
		board5,
		board6,
		board7,
		board8,
		board9,
		board10,
		board11,
		board12,
		board13,
		board14,
		board15,
		none
	}

	public enum BackgroundType {
		background1,
		background2,
		background3,
		background4,
		background5,
		background6,
		background7,
		background8,
		background9,
		background10,
		none,
	}

	public enum CupType{
		cup1,cup2,cup3,cup4,cup5,cup6,cup7,cup8,cup9,cup10,
		cup11,cup12,cup13,cup14,cup15,cup16,cup17,cup18,cup19,cup20,
		cup21,cup22,cup23,cup24,cup25,none
	};

	public enum RibbonType{
		ribbon1,ribbon2,ribbon3,ribbon4,ribbon5,ribbon6,ribbon7,ribbon8,ribbon9,ribbon10,none
	};

	public enum OtherType{
		green=0,description_field,options_left_wing,options_right_wing,star,pop_up_window
	};
  
	/// <summary>
	/// Indexed by GameType order: normal gets "background_1", challenge gets "background_5" and
	/// daily gets "background_0".
	/// </summary>
	private string[] SpecialBackgrounds={"background_1","background_5","background_0"};
	private string[] Backgrounds={"background_0","background_1","background_2","background_3","background_4",
		"background_5","background_6","background_7","background_8","background_9"};

	/// <summary>
	/// challenge and daily share "board_4", and normal gets "board_9".
	/// </summary>
	private string[] SpecialBoards={
		"board_9",
		"board_4",
		"board_4"
	};

	/// <summary>
	/// Enum position maps to a zero-based suffix, so board3 casts to 2 and reads "board_2".
	/// </summary>
	private string[] Boards={
		"board_0","board_1","board_2","board_3","board_4","board_5","board_6","board_7",
		"board_8","board_9","board_10","board_11","board_12","board_13","board_14"};

	private string[] Cups={"cup_0","cup_1","cup_2","cup_3","cup_4","cup_5","cup_6","cup_7","cup_8","cup_9",
		"cup_10","cup_11","cup_12","cup_13","cup_14","cup_15","cup_16","cup_17","cup_18","cup_19",
		"cup_20","cup_21","cup_22","cup_23","cup_24"};

	private string[] Ribbons={"ribbon_0","ribbon_1","ribbon_2","ribbon_3","ribbon_4","ribbon_5",
	"ribbon_6","ribbon_7","ribbon_8","ribbon_9"};

	/// <summary>
	/// The order matches OtherType, which starts at green=0, so each member indexes its own name.
	/// </summary>
	private string[] Others={"green","description_field","options_left_wing","options_right_wing","star","pop_up_window"};

	private static SpritesReferences _Instance;
	public static SpritesReferences Instance{
		get{
			// Found lazily with FindObjectOfType on first use and then cached; it stays null if no
			// instance exists in the scene.
			if(_Instance==null){
				_Instance=FindObjectOfType<SpritesReferences>();
			}
			return _Instance;
		}
	}

	void Awake(){
		// Any copy that is not the cached instance destroys its own GameObject, so only one
		// survives.
		if(Instance!=this){
			Destroy(gameObject);
		}
	}

	//background
	public Sprite GetSpecialBackground(GameType gameType){
		// There is no fallback here, so a missing asset yields null.
		Sprite back=Resources.Load<Sprite>(backgroundsFolder+SpecialBackgrounds[(int)gameType]);
		return back;
	}
	public string GetBackgroundName(BackgroundType backgroundType){
		return Backgrounds[(int)backgroundType];
	}
	/// <summary>
	/// For example, GetBackgroundName(background3) gives "background_2", which loads
	/// "Backgrounds/background_2".
	/// </summary>
	public Sprite GetBackground(string backgroundName){
		Sprite back=Resources.Load<Sprite>(backgroundsFolder+backgroundName);
		if(back==null){//standard current background
			back=Resources.Load<Sprite>(backgroundsFolder+GameData.Instance.standardBackgroundInGame);
		}
		return back;
	}

	//board
	public string GetSpecialBoard(GameType gameType){
		// Returns only a name, which must go through GetBoard to become a sprite, unlike
		// GetSpecialBackground.
		return SpecialBoards[(int)gameType];
	}
	public string GetBoardName(BoardType boardType){
		return Boards[(int)boardType];
	}
	public Sprite GetBoard(string boardName){
		Sprite board=Resources.Load<Sprite>(boardsFolder+boardName);
		if(board==null){//standard current board
			board=Resources.Load<Sprite>(boardsFolder+GameData.Instance.standardBoardInGame);
		}
		return board;
	}

	//cup
	public string GetCupName(CupType cupType){
		return Cups[(int)cupType];
	}
	public Sprite GetCup(string cupName){
		Sprite cup=Resources.Load<Sprite>(cupsFolder+cupName);
		if(cup==null){
			cup=Resources.Load<Sprite>(cupsFolder+GameData.Instance.standardCupInGame);
		}
		return cup;
	}

	//ribbon
	public string GetRibbonName(RibbonType ribbonType){
		return Ribbons[(int)ribbonType];
	}
	/// <summary>
	/// There is no fallback, so an unknown ribbon name yields null.
	/// </summary>
	public Sprite GetRibbon(string ribbonName){
		Sprite ribbon=Resources.Load<Sprite>(ribbonsFolder+ribbonName);
		return ribbon;
	}

	//other
	public string GetOtherName(OtherType otherType){
		return Others[(int)otherType];
	}
	public Sprite GetOther(string alphaName){
		Sprite other=Resources.Load<Sprite>(otherFolder+alphaName);
		return other;
	}
	/// <summary>
	/// Gives the same result as GetOther(GetOtherName(otherType)) in one call.
	/// </summary>
	public Sprite GetOther(OtherType otherType){
		Sprite other=Resources.Load<Sprite>(otherFolder+Others[(int)otherType]);
		return other;
	}
}
