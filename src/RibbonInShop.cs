using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ribbon pair in the shop. The pair is bought under its left sprite's name and set in the game as
/// both sprites.
/// </summary>
public class RibbonInShop : MonoBehaviour
{
    public Image ribbon_L;
    public Image ribbon_R;

    private string ribbonLName;
    private string ribbonRName;

    public void SetRibbons(string left, string right)
    {
        ribbonLName = left;
        ribbonRName = right;
        ribbon_L.sprite = SpritesReferences.Instance.GetRibbon(left);
        ribbon_R.sprite = SpritesReferences.Instance.GetRibbon(right);
    }

    public bool IsRibbonBought()
    {
        return GameData.Instance.IsItemBought(ribbonLName);
    }

    public void SetRibbonBought()
    {
        GameData.Instance.BuyItem(ribbonLName);
    }

    public bool IsRibbonSeted()
    {
        return GameData.Instance.ribbonLInGame == ribbonLName && GameData.Instance.ribbonRInGame == ribbonRName;
    }

    public void SaveRibbon()
    {
        GameData.Instance.ribbonLInGame = ribbonLName;
        GameData.Instance.ribbonRInGame = ribbonRName;
    }
}
