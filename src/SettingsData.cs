/*
 * Tracks global fan and follower totals that grow every physics step in proportion to the number
 * of bought posts. It saves them as strings each step and shows them rounded through
 * MoneyFormatOther. It also shows or hides the five settings panels together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsData : MonoBehaviour
{
    [SerializeField]
    private double fansCount, followersCount;

    [SerializeField]
    private Text fansCountText, followerCountText;
    [SerializeField]
    private GameObject musicPanel, soundPanel, resolutionPanel, screenModePanel, applyPanel;
    private bool openSettings;
    void Start()
    {
        // An absent key, on a first start or after a reset, keeps the field's default count.
        fansCount = double.Parse(PlayerPrefs.GetString("fansCount", fansCount.ToString()));
        followersCount = double.Parse(PlayerPrefs.GetString("followersCount", followersCount.ToString()));


        fansCountText.text = MoneyFormatOther.Default(fansCount);
        followerCountText.text = MoneyFormatOther.Default(followersCount);
    }


    void FixedUpdate()
    {
        // In FixedUpdate, Time.deltaTime is the fixed step. With 4 posts and a 0.02 step, fans
        // gain 0.0072 per step, about 0.36 a second, and followers about 0.2 a second. With no
        // posts neither total grows.
        fansCount = fansCount + PlayerPrefs.GetInt("PostedCount") * Time.deltaTime * 0.09f;
        followersCount = followersCount + PlayerPrefs.GetInt("PostedCount") * Time.deltaTime * 0.05f;

        PlayerPrefs.SetString("fansCount", fansCount.ToString());
        PlayerPrefs.SetString("followersCount", followersCount.ToString());

        // The stored totals keep their fractions; only the display is rounded to whole numbers.
        fansCountText.text = MoneyFormatOther.Default(Math.Round(fansCount, 0));
        followerCountText.text = MoneyFormatOther.Default(Math.Round(followersCount,0));
    }

    public void OpenSettingClick()
    {
        // openSettings starts false, so the first click shows the panels and the next hides them.
        openSettings = !openSettings;
        if(!openSettings)
        {
            musicPanel.SetActive(false);
            soundPanel.SetActive(false);
            resolutionPanel.SetActive(false);
            screenModePanel.SetActive(false);
            applyPanel.SetActive(false);
        }
        else
        {
            musicPanel.SetActive(true);
            soundPanel.SetActive(true);
            resolutionPanel.SetActive(true);
            screenModePanel.SetActive(true);
            applyPanel.SetActive(true);
        }
    }
}
