/*
 * Loops a filled Image from empty to full at speed per second, wrapping back to empty once it
 * passes full, and can mirror the fill as a whole percent in an optional Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class CircleSlider : MonoBehaviour
{

    public bool b = true;
    public float speed = 0.5f;
    public Image image;
    private float time;

    //Добавил если хочешь что бы слайдер показывал процент круга
    public Text progress;
    void Start()
    {
        // Replaces any Image assigned in the inspector with the one on this object.
        image = GetComponent<Image>();
    }

    void Update()
    {
        if (b)
        {
            time += Time.deltaTime * speed;
            image.fillAmount = time;
            if (progress)
            {
                // Truncates rather than rounds, so a fill of 0.999 shows "99%".
                progress.text = ((int)(image.fillAmount * 100)).ToString() + "%";
            }

            if (time > 1)
            {
                time = 0f;
            }
        }


    }
}
