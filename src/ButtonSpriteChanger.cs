using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the button's Image between its normal and pressed sprites.
/// </summary>
public class ButtonSpriteChanger : MonoBehaviour
{
    public Sprite normalSprite;
    public Sprite pressedSprite;

    public void PressButton()
    {
        GetComponent<Image>().sprite = pressedSprite;
    }

    public void ResetButton()
    {
        GetComponent<Image>().sprite = normalSprite;
    }
}
