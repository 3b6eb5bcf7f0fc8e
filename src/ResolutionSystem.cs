/*
 * Lets a slider pick from a list of resolutions, saving the index as "Res", the size as "ResX" and
 * "ResY", and a full-screen flag as the string "ResMode". Start drops entries wider than the
 * display and restores the saved choice. The slider and toggle handlers only save, and the screen
 * changes only in ApplyResolution.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionSystem : MonoBehaviour
{
    [SerializeField]
    private List<Vector2> resolutions;

    [SerializeField]
    private Text resolutionText;

    [SerializeField]
    private Slider sliderValue;

    void Start()
    {
        for (int i = 0; i < resolutions.Count; i++)
        {
            if (resolutions[i].x>Display.main.systemWidth)
            {
                // Removing shifts the next entry into slot i, so i steps back to check it; on a
                // 1920-wide display, widths [1280, 1920, 2560] keep the first two.
                resolutions.Remove(resolutions[i]);
                i--;
                continue;
            }
            print(resolutions[i].x + "///" + Display.main.systemWidth);
        }
        // Slider positions 0 to Count-1 map one-to-one onto the remaining entries.
        sliderValue.maxValue = resolutions.Count - 1;

        if (!PlayerPrefs.HasKey("Res") || PlayerPrefs.GetInt("Res") >= resolutions.Count)
        {
            // First launch, or a saved entry this display no longer offers, picks the last entry.
            PlayerPrefs.SetInt("Res", resolutions.Count - 1);
            PlayerPrefs.SetInt("ResX", (int)resolutions[PlayerPrefs.GetInt("Res")].x);
            PlayerPrefs.SetInt("ResY", (int)resolutions[PlayerPrefs.GetInt("Res")].y);

            sliderValue.value = PlayerPrefs.GetInt("Res");
                
        }
        else
        {
            PlayerPrefs.SetInt("ResX", (int)resolutions[PlayerPrefs.GetInt("Res")].x);
            PlayerPrefs.SetInt("ResY", (int)resolutions[PlayerPrefs.GetInt("Res")].y);

            sliderValue.value = PlayerPrefs.GetInt("Res");
        }
        if(!PlayerPrefs.HasKey("ResMode"))
        {
            // A first run defaults to full-screen window mode.
            PlayerPrefs.SetString("ResMode", "true");
        }
    }

    public void ChangedValue()
    {
        // The slider value is cast to an index and shown as width x height, e.g. "1920x1080".
        resolutionText.text =  resolutions[(int)sliderValue.value].x.ToString() + 'x' + resolutions[(int)sliderValue.value].y.ToString();

        PlayerPrefs.SetInt("Res", (int)sliderValue.value);
        PlayerPrefs.SetInt("ResX", (int)resolutions[PlayerPrefs.GetInt("Res")].x);
        PlayerPrefs.SetInt("ResY", (int)resolutions[PlayerPrefs.GetInt("Res")].y);
     }

    public void ChangeModeValue(Toggle toggle)
    {
        
        if(toggle.isOn)
        {

            PlayerPrefs.SetString("ResMode", "true");
        }
        else
        {
            PlayerPrefs.SetString("ResMode", "false");
        }
    }

    public void ApplyResolution()
    {
        // Any "ResMode" value other than "false" gives a full-screen window.
        FullScreenMode screenMode = FullScreenMode.FullScreenWindow;
        switch (PlayerPrefs.GetString("ResMode"))
        {
            case "false":
                screenMode = FullScreenMode.Windowed;
                break;
            case "true":
                screenMode = FullScreenMode.FullScreenWindow;
                break;

        }

        // The saved size is used; the entry at the saved index is the fallback only when ResX or
        // ResY is missing.
        Screen.SetResolution(PlayerPrefs.GetInt("ResX", (int)resolutions[PlayerPrefs.GetInt("Res")].x), PlayerPrefs.GetInt("ResY", (int)resolutions[PlayerPrefs.GetInt("Res")].y), screenMode);
    }
}
