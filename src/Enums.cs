/*
 * Shared enumerations for scenes, settings, sounds, game flow and items. CupsMixer casts integers
 * to CupMoveDirection and requests clips by Sounds members, so member order and names matter where
 * code relies on them.
 */
using UnityEngine;

/// <summary>
/// Scene loading in Functions uses string literals, not these members.
/// </summary>
public enum Scene { game, mainMenu, shop, achievements, crossPromoter }
public enum RandomType { random, regular, increasing }
public enum AchievType { level, points, play, edit, delete, shareFB, shareMail, possition, import, clear, sent }
public enum PowerUp { slowMotion, shuffle }
public enum BoostAxis { x, y }
/// <summary>
/// cup1 to cup6 follow the "cup" plus number form that GetProperCup compares with a cup's cupType
/// text.
/// </summary>
public enum Pictures { cup1, cup2, cup3, cup4, cup5, cup6, wand1, wand2, wand3, wand4, wand5, wand6, pen }
public enum SoundsOption { sounds, music }
public enum BackgroundType { single, doubled, tripled }
public enum BoolSettingsType { music, sound, random, test }
public enum IntRangeSettingsType { children, speed, hoverHeight, shineAround, shineTime, blink }
public enum GoldenType { standard, festive, recent }
public enum CrossPromoterType { codePuppies, mathBond, masterChef }
public enum LevelState { random, regular }
public enum LevelType { oneCup, standard, festive, recent }
public enum ImagesType { all, level, boost }
public enum GameMood { mix, answer, win, lose }
public enum GameState { notStarted, inProgress, paused, addingPoints, goldenAdd, goldenCue, goldenMix, goldenRasie, hintPausedGame, end }
public enum Unit { animals, booksAndMovies, decorations, fantasy, foods, plants, tools, vehicles, Test, TestAnswer, TestIncrease };
/// <summary>
/// SetMoveDirection casts 0 to left and 1 to right, and left, the default, is the direction a
/// CupsMixer starts from; reordering or adding members changes that mapping.
/// </summary>
public enum CupMoveDirection { left, right }
public enum ButtonState { normal, highlighted, pressed }
public enum PremiumPackState { disabled, enabled, purchased }
public enum Border { top, bottom, left, right }
public enum ResultValueFormatting { normal, percents, fraction }
public enum PuzzlesState { not_completed, revealed, completed }
/// <summary>
/// The normalCupMove and slowCupMove groups are picked by speed steps 1 to 6 in CupsMixer, slowest
/// first, with one clip per speed for the normal source and one for the slow source.
/// </summary>
public enum Sounds { correct1, correct2, correct3, correct4, correctBlackBall, correctGold, wordAdded, wordSelected, incorrect, wordsLose, wordsShaking, house, house_rubber, gold,
    firecracker, firework1, firework2, firework3, firework4, firework5, firework6, firework7, firework9, firework10, endText, puzzleApear,
    normalCupMoveSuperSlow, normalCupMoveSlow, normalCupMoveNormalButSlow, normalCupMoveNormalButFast, normalCupMoveFast, normalCupMoveSuperFast,
    slowCupMoveSuperSlow, slowCupMoveSlow, slowCupMoveNormalButSlow, slowCupMoveNormalButFast, slowCupMoveFast, slowCupMoveSuperFast,
    sixPenGameIsSoundPlaying6250ms, backSoundSekwencer, blackButtonSound, buttonSekwencer, clearButtonSound, confirmButtonSound, restartButtonSound, rightAnswer,
    wrongAnswer, ballFly, ballHit,
    badCup, goodCup, cupUp, cupDown, winRound, looseRound, masterHappy, masterSad, standardButton, pointer, setItem, buyItem, ticTac,
    star1, star2, star3, selectGameMode, selectLevel, coins, singleCoin, bonusBubble, bombExplosion, bonus_tick_tack};
public enum AuroraGameItemType { cue, magicWand, wreath, star, present, chest, gift }
public enum DiamondsGameItemType { headphones, radio, ball, cubes, owl, bucket, box }
public enum GameMode { normal, challenge, daily, playWithAI }
/// <summary>
/// none stays last: ChooseGameMode draws from every member but the last, and Animations starts at none.
/// </summary>
public enum DifficultyLevel { monkey, capybara, anteater, none }
public enum Bonus { coin, bomb, slow_mo }
public enum CupSize { big, normal, small, tiny }
public enum ItemType { image, board, cup, ribbon, boost }

/// <summary>
/// Holds no members; every enum here is declared at namespace level, outside this class.
/// </summary>
public class Enums
{

}
