/*
 * Hides the target once its y position is half a screen or more beyond either screen edge, and
 * shows it otherwise; at a height of 1080 that means y ≥ 1620 or y ≤ -540.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostData : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;

    void FixedUpdate()
    {
        if (rectTransform.position.y >=Screen.height+Screen.height/2 || rectTransform.position.y <=-Screen.height/2)
        {
            rectTransform.gameObject.SetActive(false);
        }
        else
        {
            rectTransform.gameObject.SetActive(true);
        }
    }
}
