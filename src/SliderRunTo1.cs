/*
 * Fills the slider from 0 toward 1 at speed per second, about 2 seconds at 0.5, then clears b and
 * time, so setting b again replays it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderRunTo1 : MonoBehaviour
{
    public bool b = true;
    public float speed = 0.5f;
    public Slider slider;
    float time;
    void Start()
    {
        slider = GetComponent<Slider>(); 
    }

    void Update()
    {

        if (b)
        {
            time += Time.deltaTime * speed;
            slider.value = time;
            if (time > 1)
            {
                b = false;time = 0f;
            }
        }
        


    }
}
