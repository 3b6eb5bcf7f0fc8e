/*
 * Applies the light or dark material set to the assigned texts and images, based on the saved
 * "Mode" preference. Each time the object is enabled, a coroutine waits a quarter second, applies
 * the matching materials and then starts a fresh copy of itself. This repeats the check about
 * every quarter second while the object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetUpMaterial : MonoBehaviour
{
    public Material TextMat;

    public Material ImageMat;

    public Material TextMat2;

    public Material ImageMat2;

    public Text[] text;

    public Image[] textImage;

    public Image[] image;

    private string mode;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        StartCoroutine(StartNew());
    }

    IEnumerator StartNew()
    {
        yield return new WaitForSeconds(0.25f);
        if(mode == PlayerPrefs.GetString("Mode"))
        {
            StartCoroutine(StartNew());
            yield return null;
        }
        // A mode other than "Dark" or "Light", including an unset preference, matches no case and
        // leaves every material unchanged.
        switch(PlayerPrefs.GetString("Mode"))
        {
            case "Dark":
                foreach(Text set in text)
                {
                    set.material = TextMat2;
                    set.material.color = TextMat2.color;
                }
                // Images listed in textImage take the text material, not the image material.
                foreach(Image set in textImage)
                {
                    set.material = TextMat2;
                    set.material.color = TextMat2.color;
                }
                foreach(Image set in image)
                {
                    set.material = ImageMat2;
                    set.material.color = ImageMat2.color;
                }
                break;
            
            case "Light":
                foreach (Text set in text)
                {
                    set.material = TextMat;
                    set.material.color = TextMat.color;
                }
                foreach (Image set in textImage)
                {
                    set.material = TextMat;
                    set.material.color = TextMat.color;
                }
                foreach (Image set in image)
                {
                    set.material = ImageMat;
                    set.material.color = ImageMat.color;
                }
                break;
        }
        // Starting a new coroutine before this one ends forms the repeating chain of
        // quarter-second waits; Unity stops it when the GameObject is deactivated.
        StartCoroutine(StartNew());
    }
}
