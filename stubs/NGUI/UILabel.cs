// Stand-in for NGUI's UILabel: a behaviour that holds a text and a colour whose alpha is the label's
// alpha. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}
