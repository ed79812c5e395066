using UnityEngine.UI;

/// <summary>
/// One item of an order: where the menu's scroll bar shows it, and the image that its tick goes on.
/// </summary>
[System.Serializable]
public class MenuInfo
{
    public float sliderValue;
    public Image check;
}
