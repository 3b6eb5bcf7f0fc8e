/*
 * On every physics step, reads the saved "Lang" preference and writes the Russian or English
 * string list into the text fields, pairing strings with fields by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TranslateInfo : MonoBehaviour
{
    [SerializeField] public List<string> laguageRus;
    [SerializeField] public List<string> laguageEng;

    [SerializeField] private Text[] texts;

    private void FixedUpdate()
    {
        SetLanguage(PlayerPrefs.GetString("Lang"));
    }

    public void SetLanguage(string lang)
    {
        switch(lang)
        {
            case "Rus":
                SetTextData(laguageRus);
                break;
            
            case "Eng":
                SetTextData(laguageEng);
                break;
        }
    }

    private void SetTextData(List<string> lang)
    {
        // The loop runs over the strings, not the fields. A string without a matching field throws
        // inside the try and is skipped, and fields beyond the list keep their current text.
        for(int i = 0; i < lang.Count; i++)
        {
            try
            {
                texts[i].text = lang[i];
            }
            catch
            {

            }
        }
    }
}
