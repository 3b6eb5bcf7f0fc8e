/*
 * Holds a fill value that callers set through Progress, and copies it to an Image's fillAmount
 * each frame when the two differ.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    // Current progress
    [SerializeField] private float fillAmount;

    [SerializeField] private Image content;

    public float Progress
    {
        get
        {
            return fillAmount;
        }

        set
        {
            this.fillAmount = value;
        }
    }
    private void Start()
    {
        // Any value set in the inspector, or through Progress before Start, is reset to 0.
        fillAmount = 0;
    }

    private void Update()
    {
        HandleBar();
    }

    private void HandleBar()
    {
        if (fillAmount != content.fillAmount)
        {
            content.fillAmount = fillAmount;
        }
    }
}
