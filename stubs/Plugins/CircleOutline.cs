// Stand-in for the CircleOutline UI effect plug-in: only the outline colour the game reads and writes.
using UnityEngine;

/// <summary>
/// An outline effect on a UI graphic; here it only holds its colour (Game fades the bonus text's
/// outline through it, ShopWindow.priceOutline tints the price's).
/// </summary>
public class CircleOutline : MonoBehaviour
{
	// Half-transparent black, the default of Unity's outline effects.
	[SerializeField]
	private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

	public Color effectColor
	{
		get { return m_EffectColor; }
		set { m_EffectColor = value; }
	}
}
