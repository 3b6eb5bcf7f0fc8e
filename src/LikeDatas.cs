using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-post fan and follower counters, stored under keys suffixed with postNum, that grow with the
/// number of published posts.
/// </summary>
public class LikeDatas : MonoBehaviour
{
    // Start is called before the first frame update

    //Like / Follow counts default value
    [SerializeField]
    private double fansCount, followersCount;

    [SerializeField]
    private Text fansCountText, followerCountText;

    [SerializeField]
    private int postNum;

    void Start()
    {
        // An absent key, on a first start or after a reset, keeps the field's default count.
        fansCount =double.Parse(PlayerPrefs.GetString("fansCount_" + postNum.ToString(), fansCount.ToString()));
        followersCount =double.Parse(PlayerPrefs.GetString("followersCount_" + postNum.ToString(), followersCount.ToString()));


        fansCountText.text = MoneyFormatOther.Default(fansCount);
        followerCountText.text = MoneyFormatOther.Default(followersCount);
    }


    void FixedUpdate()
    {
        // Growth per second is 0.09 per published post; with 10 posts fans rise by about 0.9 a
        // second.
        fansCount = fansCount + PlayerPrefs.GetInt("PostedCount") * Time.deltaTime * 0.09f;
        followersCount = followersCount + PlayerPrefs.GetInt("PostedCount") * Time.deltaTime * 0.05f;

        // Saved every physics step, so progress survives a restart.
        PlayerPrefs.SetString("fansCount_" + postNum.ToString(), fansCount.ToString());
        PlayerPrefs.SetString("followersCount_" + postNum.ToString(), followersCount.ToString());

        fansCountText.text = MoneyFormatOther.Default(Math.Round(fansCount, 0));
        followerCountText.text = MoneyFormatOther.Default(Math.Round(followersCount,0));
    }
}
