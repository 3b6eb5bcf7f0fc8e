/*
 * Runs the post feed and menu screens around the saved "PostedCount", which is both the number of
 * posts bought and the index of the next one. Start reveals the bought posts and shows the next
 * price. GetNewPost charges the GameHandler balance, reveals the next post, opens a full-screen
 * image or video preview and advances the count. Escape toggles an animated panel, and a menu
 * panel is shown by sliding it to the origin while the rest slide off screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class MainController : MonoBehaviour
{
    [SerializeField]
    private PersistData persistData;

    /// <summary>
    /// One buyable post; entry n pairs with allPosts[n] and is the next to buy while PostedCount
    /// equals n.
    /// </summary>
    [System.Serializable]
    public class Posts
    {
        public int levelID;
        public double postCost;
        public bool ifVideo;
        public Sprite imagePreview;
        public VideoClip videoClip;
        public RenderTexture renderTexture;
    }


    [SerializeField]
    public List<Posts> posts = new List<Posts>();

    /// <summary>
    /// Feed objects in purchase order, hidden until bought; it must hold at least as many entries
    /// as the saved count.
    /// </summary>
    [SerializeField]
    public GameObject[] allPosts;
    //Preview

    [SerializeField]
    public GameObject canvasPreview;
    [SerializeField]
    public RenderTexture renderTexturePreview;
    [SerializeField]
    public Image previewImage;
    //Video
    [SerializeField]
    public VideoPlayer videoPlayer;
    [SerializeField]
    public RawImage rawImage;
    [SerializeField]
    public GameObject imagePreviewPanel;
    [SerializeField]
    public GameObject videoPreviewPanel;
    [SerializeField]
    public GameObject postBtn;
    [SerializeField]
    public GameObject closeBtn;


    //tutorial
    public GameObject loaderPanel;
    public GameObject tutPanel;

    //Menu Panels
    public GameObject analyticsPanel, fansPanel, promotionPanel, advertisenmentPanel, marketingPanel, affilatePanel, reportsPanel, shopPanel;


    //Buy settings
    public Text postCostText;

    [SerializeField]
    private Animator panel, panelFade;
    [SerializeField]
    private Image image;
    /// <summary>
    /// Whether the Escape panel is open; buttons that open or close it call SetEnableState or
    /// SetDisableState, so the next Escape press does the opposite.
    /// </summary>
    [SerializeField]
    private bool state;
    private void Start()
    {
        if (!PlayerPrefs.HasKey("PostedCount"))
        {
           
            PlayerPrefs.SetInt("PostedCount", 0);
        }

        // Shows the next price only while an unbought post remains; after the last one the label
        // keeps whatever it held.
        if (PlayerPrefs.GetInt("PostedCount") < posts.Count)
        {
            MoneyDetail postCost = MoneyFormat.GetMoney(posts[PlayerPrefs.GetInt("PostedCount")].postCost);
            postCostText.text = "$ " + postCost.FormattedNumber + "  " + postCost.Scale;
        }

        // Re-shows posts bought in earlier sessions, e.g. a count of 3 activates allPosts[0] to
        // allPosts[2].
        for (int i = 0; i < PlayerPrefs.GetInt("PostedCount"); i++)
        {
            allPosts[i].SetActive(true);
        }
    }

    //CLEAR DATA KEY
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            // R deletes every PlayerPrefs key, including PostedCount and the language, mode and
            // resolution choices.
            PlayerPrefs.DeleteAll();
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(state)
            {
                image.gameObject.SetActive(false);
                panel.SetTrigger("OffPanel");
                panelFade.SetTrigger("OffFade");
                state = false;
            }
            else
            {
                image.gameObject.SetActive(true);
                panel.SetTrigger("OnPanel");  
                panelFade.SetTrigger("OnFade");
                state = true;
            }
        }
    }
    //Method for handling UI events on buttons
    public void SetEnableState()
    {
        state = true;
    }
    public void SetDisableState()
    {
        state = false;
    }
    private void UpdateBuyButton()
    {

    }
    //Closing and opening GUI menu panels
    public void ClosePanel()
    {
        // Parks every menu panel 1500 units to the left, out of view, rather than deactivating it.
        analyticsPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
        fansPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
        promotionPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
        advertisenmentPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
        marketingPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
        affilatePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
        reportsPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
        shopPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
    }

    public void OpenPanel(RectTransform rectTransform)
    {
        // Closing all panels first leaves only the requested one on screen.
        ClosePanel();
        rectTransform.anchoredPosition = new Vector2(0, 0);
    }

    public void HideLoading()
    {
        loaderPanel.SetActive(false);

        // The tutorial appears unless "Tut" holds 100; a missing key reads as 0, so it shows on a
        // first run.
        if (PlayerPrefs.GetInt("Tut")!=100)
        {
            tutPanel.SetActive(true);
        }
    }
    //Command to get new post and adding this post to post feed
    public void GetNewPost()
    {
        // Once every post is bought there is no next post, so nothing happens.
        if (PlayerPrefs.GetInt("PostedCount") >= posts.Count)
        {
            return;
        }

        print(PlayerPrefs.GetInt("PostedCount"));
        print(GameHandler.instance.CurrentBalance);
        print(posts[PlayerPrefs.GetInt("PostedCount")].postCost);

        // The check and the charge both use the post at the current count. With a balance of 150
        // and a cost of 100, the balance becomes 50 and the count goes from 0 to 1. A balance of
        // 99 changes nothing.
        if (GameHandler.instance.CurrentBalance>=posts[PlayerPrefs.GetInt("PostedCount")].postCost)
        {
            double buyMoney = GameHandler.instance.CurrentBalance - posts[PlayerPrefs.GetInt("PostedCount")].postCost;
            GameHandler.instance.SetBalance(buyMoney);

            allPosts[PlayerPrefs.GetInt("PostedCount")].SetActive(true);

            // Opens the preview in buy mode, with the post button shown and the close button
            // hidden, the reverse of PlayVideo's full-screen views.
            canvasPreview.SetActive(true);
            postBtn.SetActive(true);
            closeBtn.SetActive(false);
            if (posts[PlayerPrefs.GetInt("PostedCount")].ifVideo)
            {
                imagePreviewPanel.SetActive(false);
                videoPreviewPanel.SetActive(true);

                videoPlayer.clip = posts[PlayerPrefs.GetInt("PostedCount")].videoClip;
                videoPlayer.Play();
            }
            else
            {
                imagePreviewPanel.SetActive(true);
                videoPreviewPanel.SetActive(false);

                
                previewImage.sprite = posts[PlayerPrefs.GetInt("PostedCount")].imagePreview;
            }

            // Incremented only after the preview has read the bought post, since every lookup
            // above indexes by the current count.
            PlayerPrefs.SetInt("PostedCount", PlayerPrefs.GetInt("PostedCount") + 1);

            if (PlayerPrefs.GetInt("PostedCount") < posts.Count)
            {
                MoneyDetail postCost = MoneyFormat.GetMoney(posts[PlayerPrefs.GetInt("PostedCount")].postCost);
                postCostText.text = "$ " + postCost.FormattedNumber + "  " + postCost.Scale;
            }
        }
    }
    public void ExitGame()
    {
        Application.Quit();
    }

    
}
