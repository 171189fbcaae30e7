/*
 * Marks a bubble item with the bonus type that BonusBubble passes to Game.
 */
using UnityEngine;

public class BonusItem : MonoBehaviour
{
    public Bonus bonusType;
}
