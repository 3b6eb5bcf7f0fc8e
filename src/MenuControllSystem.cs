/*
 * Highlights one menu label: every Text in allButtons returns to the Clear color at normal size,
 * then the chosen one takes the Selected color at 110% scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuControllSystem : MonoBehaviour
{
    public Color Clear, Selected;
    public Text[] allButtons;

    public void ClearColors()
    {
        foreach(var item in allButtons)
        {
            item.color = Clear;
            item.transform.localScale= Vector3.one;
        }
    }
    public void SetColor(Text text)
    {
        ClearColors();
        text.color = Selected;
        text.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }
}
