/*
 * Shows a 0 to 1 value as a rounded percent in this object's Text, so 0.456 reads "46%".
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderValuePass : MonoBehaviour
{

    private Text progress;

    void Start()
    {
        progress = GetComponent<Text>();
    }

    public void UpdateProgress(float content)
    {
        progress.text = Mathf.Round(content * 100).ToString() + "%";
    }
}
