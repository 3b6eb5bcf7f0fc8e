/*
 * Enlarges the button's first child to 1.2 times its size when the pointer presses or enters, and
 * returns it to normal size when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class PressedBtn : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerEnterHandler,IPointerExitHandler
{
    Button btn;
    Transform myIcon;
    // Start is called before the first frame update
    void Start()
    {
        btn= GetComponent<Button>();
        // A button with no children has no icon, and every call below leaves it alone.
        if(transform.childCount>0)myIcon= transform.GetChild(0);
    }
    public void OnClick()
    {
        if (myIcon != null)myIcon.localScale = Vector3.one;
        
    }
    public void OnPressed()
    {
        if (myIcon != null) myIcon.localScale = Vector3.one * 1.2f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
       
   
        OnPressed();
    }

    /// <summary>
    /// A click does nothing, so the icon stays enlarged until the pointer exits.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        
        OnPressed();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
        OnClick();
    }
}
