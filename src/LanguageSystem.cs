/*
 * Applies one of two string lists to a set of Text fields, saves the choice under the "Lang" key
 * and defaults to English. Every fixed step it reapplies the saved language. An instance whose
 * post flag is false also pushes the language to each object tagged "post". Those objects do not
 * pass it on, since their own flag stops the broadcast.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSystem : MonoBehaviour
{
    //Used list for using diffirent text amounts 
    [SerializeField]
    private List<string> _rusMode, _engMode;

    [SerializeField]
    public List<string> _rusLang, _engLang;
    [SerializeField]
    private Text[] _Texts;

    /// <summary>
    /// Marks an instance reached through the "post" tag; only instances with this false broadcast.
    /// </summary>
    public bool post = false;

    /// <summary>
    /// Runs each physics step, so a language saved anywhere takes effect on the next step.
    /// </summary>
    public void FixedUpdate()
    {
        if (!PlayerPrefs.HasKey("Lang"))
        {
            PlayerPrefs.SetString("Lang", "Eng");
            SetLanguage(PlayerPrefs.GetString("Lang"));
        }
        else
        {
            SetLanguage(PlayerPrefs.GetString("Lang"));
        }
    }

    //Changing language by string - equals to button text
    public void SetLanguage(string lang)
    {
        switch (lang)
        {
            case "Rus":
                PlayerPrefs.SetString("Lang", "Rus");
                if (!post)
                {
                    GameObject[] posts = GameObject.FindGameObjectsWithTag("post");
                    foreach (var item in posts)
                    {
                        item.GetComponent<LanguageSystem>().SetLanguage("Rus");
                    }
                }

                SetTextData(_rusLang);
                break;
            case "Eng":
                PlayerPrefs.SetString("Lang", "Eng");
                if (!post)
                {
                    GameObject[] posts = GameObject.FindGameObjectsWithTag("post");
                    foreach (var item in posts)
                    {
                        item.GetComponent<LanguageSystem>().SetLanguage("Eng");
                    }
                }

                SetTextData(_engLang);
                break;
            // "Null" is handled as English and saved as "Eng".
            case "Null":
                PlayerPrefs.SetString("Lang", "Eng");
                if (!post)
                {
                    GameObject[] posts = GameObject.FindGameObjectsWithTag("post");
                    foreach (var item in posts)
                    {
                        item.GetComponent<LanguageSystem>().SetLanguage("Eng");
                    }
                }

                SetTextData(_engLang);
                break;
            // Any other string changes neither the saved key nor the texts.
            default:
                break;
        }
       
        
    }
    //Setting data 
    private void SetTextData(List<string> lang)
    {
        // Writes list entry i into _Texts[i], so _Texts needs at least as many entries as the
        // list; any extra Texts keep their text.
        for(int i = 0; i< lang.Count; i++)
        {
            _Texts[i].text = lang[i];
        }
    }

}
