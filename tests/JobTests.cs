/*
 * Drives the game's scene through Host.Run text commands (wait, call, key, slide, toggle, move)
 * and checks UI objects, saved PlayerPrefs values and audio and video state by object name. Each
 * test starts from an emptied prefs file and a newly built scene. Restart quits the player and
 * builds the scene again, so a test can check what carries over into a new run. The tests share
 * static state (Player, PlayerPrefs, the console error stream), and the assembly turns off
 * parallel test runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job the game offers, through the example's scene and its commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// One fixed temp path for all tests, which is deleted again before each one.
    /// </summary>
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test. The path is set
    /// before Scene.Build, so the new scene uses the emptied file.
    /// </summary>
    public JobTests()
    {
        File.Delete(prefs);
        Player.prefsFile = prefs;
        Scene.Build();
    }

    static void Restart()
    {
        Player.Quit();
        Scene.Build();
    }

    /// <summary>
    /// Every command must answer with an empty string. The first command with another reply fails
    /// the test, and the commands after it don't run.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Assert.Equal("", Host.Run(line));
        }
    }

    static T Get<T>(string name) => Host.Get<T>(name);
    static string TextOf(string name) => Get<Text>(name).text;
    static bool Active(string name) => Host.Find(name).activeInHierarchy;
    static bool Playing(string name) => Get<AudioSource>(name).isPlaying;

    // What the game reports as errors while the steps run.
    static string Errors(System.Action steps)
    {
        var errors = new StringWriter();
        System.Console.SetError(errors);
        steps();
        System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
        return errors.ToString();
    }

    // Published posts show from the first frame on, as after buying them earlier.
    static void Published(int count)
    {
        PlayerPrefs.SetInt("PostedCount", count);
        Run("wait 0.02");
    }

    [Fact]
    public void LoadingScreenFillsInTwoSecondsThenOpensTheTutorial()
    {
        Run("wait 1");
        Assert.Equal("50%", TextOf("LoadingText"));
        // The precision argument 1 compares after rounding to one decimal.
        Assert.Equal(0.8f, Get<Image>("Circle").fillAmount, 1);
        Assert.Equal((int)(Get<Image>("Circle").fillAmount * 100) + "%", TextOf("CircleText"));
        Assert.NotEqual(0, Host.Find("Spinner").transform.eulerAngles.z);
        Assert.True(Active("Loader"));
        Run("wait 0.5");
        // Half a second later the circle is below half full, so its fill does not follow the
        // loading percentage.
        Assert.True(Get<Image>("Circle").fillAmount < 0.5f);
        // At 2.02 s the two-second load is over, so the loader hides and the tutorial panel opens.
        Run("wait 0.52");
        Assert.Equal("100%", TextOf("LoadingText"));
        Assert.False(Active("Loader"));
        Assert.True(Active("TutPanel"));
    }

    [Fact]
    public void TutorialEarnsAndBuysTheFirstPostThenIsGoneForGood()
    {
        Run("wait 2.1", "call Tutorial StartAnalitics");
        Assert.Equal(0, Get<RectTransform>("AnalyticsPanel").anchoredPosition.x);
        Assert.Equal(Get<MenuControllSystem>("Menu").Selected, Get<Text>("AnalyticsLabel").color);
        // Waiting 2.1 s after the first button lets it finish before the first post is bought.
        Run("wait 1", "call Tutorial UseFirstButton", "wait 2.1", "call Tutorial GetFirstPost");
        Assert.True(Active("Post0"));
        Assert.Equal("$ 5  ", TextOf("BalanceText"));
        Run("call Tutorial DisableThisGM");
        Assert.False(Active("TutPanel"));
        Assert.Equal(100, PlayerPrefs.GetInt("Tut"));
        Restart();
        Run("wait 2.1");
        // Checks that the tutorial objects are no longer present at all, not just hidden, once Tut
        // is saved as 100.
        Assert.DoesNotContain(Player.Objects, g => g.name == "Tutorial" || g.name == "TutPanel");
    }

    [Fact]
    public void BusinessFillsItsBarThenPaysItsIncomeOnce()
    {
        // The second click one second in must not restart the timer, which the 0.52 fill checks.
        Run("call BusinessPrefab_0 StartTimerClick", "wait 1", "call BusinessPrefab_0 StartTimerClick");
        Assert.Equal(0.52f, Get<Image>("BusinessFill").fillAmount, 2);
        Run("wait 1");
        Assert.Equal("$ 15  ", TextOf("BalanceText"));
        Assert.Equal("15", PlayerPrefs.GetString("Balance"));
        Assert.Equal(0, Get<Image>("BusinessFill").fillAmount);
        // Three more seconds with no click add nothing, so the income is paid once per start.
        Run("wait 3");
        Assert.Equal(15, GameHandler.instance.CurrentBalance);
    }

    [Fact]
    public void BuyingPostsShowsThemInThePreviewAndTheFeed()
    {
        Run("wait 0.02");
        // The first post costs 10.
        Assert.Equal("$ 10  ", TextOf("PostCostText"));
        GameHandler.instance.SetBalance(30);
        Run("call MainController GetNewPost");
        Assert.True(Active("Post0"));
        Assert.True(Active("PostBtn"));
        Assert.False(Active("CloseBtn"));
        Assert.Equal("Post0_a", Get<Image>("PreviewImage").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("PostedCount"));
        // The second post is a video, so the image preview hides and the preview video plays. The
        // balance goes 30 − 10 − 20 = 0, so this post cost 20.
        Run("call MainController GetNewPost");
        Assert.False(Active("ImagePreviewPanel"));
        Assert.True(Get<VideoPlayer>("PreviewVideo").isPlaying);
        Assert.Equal("Post1Clip", Get<VideoPlayer>("PreviewVideo").clip.name);
        // GetMoney's number and scale are joined with two spaces after "$ ".
        Assert.Equal("$ 2.50  Thousand", TextOf("PostCostText"));
        Assert.Equal("$ 0  ", TextOf("BalanceText"));
        Restart();
        Run("wait 0.02");
        Assert.True(Active("Post0") && Active("Post1") && !Active("Post2"));
        Assert.Equal("$ 2.50  Thousand", TextOf("PostCostText"));
        GameHandler.instance.SetBalance(2600);
        // The third post costs 2500, leaving 2600 − 2500 = 100. The second call then buys nothing
        // and must not report an error.
        Assert.Equal("", Errors(() => Run("call MainController GetNewPost", "call MainController GetNewPost")));
        Assert.True(Active("Post2"));
        Assert.Equal(3, PlayerPrefs.GetInt("PostedCount"));
        Assert.Equal(100, GameHandler.instance.CurrentBalance);
    }

    [Fact]
    public void TooLittleBalanceBuysNothing()
    {
        Run("wait 0.02");
        // 9 is below the first post's cost of 10.
        GameHandler.instance.SetBalance(9);
        Run("call MainController GetNewPost");
        Assert.False(Active("Post0") || Active("CanvasPreview"));
        Assert.Equal(0, PlayerPrefs.GetInt("PostedCount"));
        Assert.Equal(9, GameHandler.instance.CurrentBalance);
    }

    [Fact]
    public void PostMediaStepsImagesAndPlaysVideoInlineAndFullScreen()
    {
        Published(2);
        // Post0 has three images. Three steps forward wrap back to the first, and one step back
        // from the first wraps to the third.
        Run("call Post0 NextImage", "call Post0 NextImage", "call Post0 NextImage");
        Assert.Equal("Post0_a", Get<Image>("Post0Image").sprite.name);
        Run("call Post0 BackImage");
        Assert.Equal("Post0_c", Get<Image>("Post0Image").sprite.name);
        Run("call Post0 FullScreenImage");
        // A full-screen view shows CloseBtn instead of PostBtn, unlike the preview shown after
        // buying.
        Assert.True(Active("CloseBtn") && !Active("PostBtn") && Active("ImagePreviewPanel"));
        Assert.Equal("Post0_c", Get<Image>("PreviewImage").sprite.name);

        // A video post shows no image arrows.
        Assert.False(Active("Post1Next") || Active("Post1Back"));
        Run("call Post1 PlayOrStop");
        // PlayOrStop starts both the VideoPlayer and the AudioSource on the same object, and hides
        // the play icon.
        Assert.True(Get<VideoPlayer>("Post1Video").isPlaying && Playing("Post1Video") && !Active("Post1Play"));
        Run("call Post1 PlayOrStop");
        Assert.False(Get<VideoPlayer>("Post1Video").isPlaying || Playing("Post1Video"));
        Run("call Post1 FullScreenVideo");
        Assert.True(Active("VideoPreviewPanel") && Get<VideoPlayer>("PreviewVideo").isPlaying && Playing("PreviewVideo"));
        Assert.Equal("Post1Audio", Get<AudioSource>("PreviewVideo").clip.name);
    }

    [Fact]
    public void MenuShowsTheChosenPanelAndHighlightsItsLabel()
    {
        Run("call MainController OpenPanel FansPanel", "call Menu SetColor FansLabel");
        var menu = Get<MenuControllSystem>("Menu");
        foreach (var panel in Scene.PanelNames)
        {
            bool chosen = panel == "FansPanel";
            // Each label's name is its panel's name with "Panel" replaced by "Label".
            var label = Get<Text>(panel.Replace("Panel", "Label"));
            // Panels that are not chosen are parked at x −1500.
            Assert.Equal(chosen ? 0 : -1500, Get<RectTransform>(panel).anchoredPosition.x);
            Assert.Equal(chosen ? menu.Selected : menu.Clear, label.color);
            Assert.Equal(chosen ? 1.1f : 1, label.transform.localScale.x);
        }
    }

    [Fact]
    public void EscapeTogglesTheMenuAndItsButtonsKeepTheState()
    {
        Run("key Escape");
        Assert.True(Active("EscapeMenu"));
        Assert.Equal(new[] { "OnPanel" }, Get<Animator>("EscapePanel").triggers);
        Run("key Escape");
        Assert.False(Active("EscapeMenu"));
        // Closing the menu runs the fade animator's OnFade and then OffFade.
        Assert.Equal(new[] { "OnFade", "OffFade" }, Get<Animator>("EscapeFade").triggers);
        // SetEnableState marks the menu as open, so the next Escape closes it with OffPanel.
        // SetDisableState marks it as closed, so Escape opens it.
        Run("call MainController SetEnableState", "key Escape");
        Assert.Equal("OffPanel", Get<Animator>("EscapePanel").triggers.Last());
        Run("call MainController SetDisableState", "key Escape");
        Assert.True(Active("EscapeMenu"));
    }

    [Fact]
    public void RWipesEverySavedValue()
    {
        Published(1);
        Run("call Language SetLanguage Rus", "key R");
        // The keys come from publishing, the language switch and the scene's start, and R removes
        // all of them.
        Assert.DoesNotContain(new[] { "PostedCount", "Lang", "Music", "Res", "Balance", "fansCount_0" }, PlayerPrefs.HasKey);
    }

    [Fact]
    public void ExitQuitsAndSaves()
    {
        Run("wait 0.02", "call MainController ExitGame");
        Assert.True(Player.quit);
        // The prefs file on disk, not only the in-memory values, must hold the music setting after
        // exiting.
        Assert.Contains("Music", File.ReadAllText(prefs));
    }

    [Fact]
    public void LanguageSwitchesTextsAndPostsAndIsSaved()
    {
        Published(1);
        // English is saved on the first start without any call.
        Assert.Equal("Eng", PlayerPrefs.GetString("Lang"));
        Run("call Language SetLanguage Rus");
        Assert.Equal("Настройки", TextOf("SettingsTitle"));
        Assert.Equal("Пост 0", TextOf("Post0Caption"));
        Assert.StartsWith("Купите", TextOf("InfoText"));
        Assert.Equal("Rus", PlayerPrefs.GetString("Lang"));
        // An unknown code keeps the current language and its saved value.
        Run("call Language SetLanguage Fr");
        Assert.Equal("Rus", PlayerPrefs.GetString("Lang"));
        Assert.Equal("Пост 0", TextOf("Post0Caption"));
        // "Null" goes back to English and saves Eng.
        Run("call Language SetLanguage Null");
        Assert.Equal("Post 0", TextOf("Post0Caption"));
        Assert.Equal("Eng", PlayerPrefs.GetString("Lang"));
    }

    [Fact]
    public void FansAndFollowersGrowWithPublishedPostsAndCarryOn()
    {
        // A saved total of 999.5 replaces the default total, so growth pushes it past 1000 and it
        // shows as 1.0K.
        PlayerPrefs.SetString("fansCount", "999.5");
        Published(1);
        Run("wait 12");
        // In 12 s the post's fans go from 150 to 151 and total followers from 300 to 301.
        Assert.Equal("151", TextOf("Post0Fans"));
        Assert.Equal("1.0K", TextOf("TotalFans"));
        Assert.Equal("301", TextOf("TotalFollowers"));
        Restart();
        Run("wait 0.02");
        Assert.Equal("151", TextOf("Post0Fans"));
        // After the restart the post keeps 151 fans and shows 41 followers, one more than the
        // default 40.
        Assert.Equal("41", TextOf("Post0Followers"));
    }

    [Fact]
    public void FirstStartShowsTheDefaultCountsWithoutAnError()
    {
        // With no saved counts, publishing must report no error and fall back to the defaults
        // checked below.
        Assert.Equal("", Errors(() => Published(1)));
        Assert.Equal("150", TextOf("Post0Fans"));
        Assert.Equal("40", TextOf("Post0Followers"));
        Assert.Equal("1.2K", TextOf("TotalFans"));
        Assert.Equal("300", TextOf("TotalFollowers"));
    }

    [Fact]
    public void SettingsButtonShowsAndHidesTheFivePanels()
    {
        var panels = new[] { "MusicPanel", "SoundPanel", "ResolutionPanel", "ScreenModePanel", "ApplyPanel" };
        // The same button both opens and closes all five panels.
        Run("call Settings OpenSettingClick");
        Assert.All(panels, panel => Assert.True(Active(panel)));
        Run("call Settings OpenSettingClick");
        Assert.All(panels, panel => Assert.False(Active(panel)));
    }

    [Fact]
    public void MusicPlaysOnAndItsVolumeIsSaved()
    {
        Run("wait 0.02");
        var source = Get<AudioSource>("Music");
        Assert.True(source.isPlaying);
        // The clip is set 0.4 s before its end. The test then expects it to be playing again near
        // the start, so music does not stop after one pass.
        source.time = source.clip.length - 0.4f;
        Run("wait 0.02");
        Assert.True(source.isPlaying && source.time < 0.1f);
        Run("slide MusicSlider 0.3");
        Scene.Mixer.GetFloat("MusicVolume", out float volume);
        // The slider value goes into the mixer unchanged: 0.3 in, 0.3 out.
        Assert.Equal(0.3f, volume);
        Restart();
        Run("wait 0.02");
        Scene.Mixer.GetFloat("MusicVolume", out volume);
        Assert.Equal(0.3f, volume);
        Assert.Equal(0.3f, Get<Slider>("MusicSlider").value);
    }

    [Fact]
    public void SoundEffectVolumeIsSavedAndRestored()
    {
        Run("wait 0.02", "slide SFXSlider 0.4");
        // The effects volume is saved under the float key Sfx.
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Sfx"));
        Restart();
        Run("wait 0.02");
        Scene.Mixer.GetFloat("SFXVolume", out float volume);
        Assert.Equal(0.4f, volume);
        Assert.Equal(0.4f, Get<Slider>("SFXSlider").value);
    }

    [Fact]
    public void ResolutionDropsWiderEntriesAndAppliesTheSavedOne()
    {
        Run("wait 0.02", "slide ResolutionSlider 5");
        Assert.Equal("1920x1080", TextOf("ResolutionText"));
        // Toggling the mode saves ResMode as "false", and the chosen entry is saved as ResY 720
        // before anything is applied.
        Run("slide ResolutionSlider 0", "toggle ModeToggle");
        Assert.Equal("1280x720", TextOf("ResolutionText"));
        Assert.Equal(720, PlayerPrefs.GetInt("ResY"));
        Assert.Equal("false", PlayerPrefs.GetString("ResMode"));
        Run("call Resolution ApplyResolution");
        Assert.Equal((1280, 720, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        // After R removes the saved values, applying again leaves the screen at 1280x720.
        Run("slide ResolutionSlider 1", "key R", "call Resolution ApplyResolution");
        Assert.False(PlayerPrefs.HasKey("Res"));
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        // A wide first entry, and an entry saved on a wider display, leave the display's last one.
        Restart();
        // Inserts a 3840x2160 entry into the private list through reflection. The test then
        // expects the slider's max and value to be 1, and the saved width to be 1920, not the
        // entry at index 2.
        var field = typeof(ResolutionSystem).GetField("resolutions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        ((System.Collections.Generic.List<Vector2>)field.GetValue(Get<ResolutionSystem>("Resolution"))).Insert(0, new Vector2(3840, 2160));
        PlayerPrefs.SetInt("Res", 2);
        Run("wait 0.02");
        Assert.Equal((1f, 1f), (Get<Slider>("ResolutionSlider").maxValue, Get<Slider>("ResolutionSlider").value));
        Assert.Equal(1920, PlayerPrefs.GetInt("ResX"));
    }

    [Fact]
    public void ThemeRecoloursAndSwapsMaterialsAndIsRestored()
    {
        Run("wait 0.3");
        // The first wait of 0.3 s gives the light text material.
        Assert.Equal("LightText", Get<Text>("PostCostText").material.name);
        Run("call ModeSystem SetSiteColor Dark");
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f), Get<Camera>("MainCamera").backgroundColor);
        // The camera and panel colours change as soon as the theme is set, while the materials are
        // checked only after another 0.3 s wait.
        Assert.All(Scene.PanelNames, panel => Assert.Equal(new Color(0.2f, 0.2f, 0.2f), Get<Image>(panel).color));
        Run("wait 0.3");
        Assert.Equal("DarkText", Get<Text>("BalanceText").material.name);
        Assert.Equal("DarkText", Get<Image>("Menu").material.name);
        Assert.Equal("DarkImage", Get<Image>("AnalyticsPanel").material.name);
        Restart();
        Run("wait 0.02");
        // The dark theme comes back after the restart.
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f), Get<Camera>("MainCamera").backgroundColor);
        // SetNewColor switches from Dark to Light, saves "Light" and turns the panels white.
        Run("call ModeSystem SetNewColor", "wait 0.3");
        Assert.Equal("Light", PlayerPrefs.GetString("Mode"));
        Assert.Equal(new Color(1, 1, 1), Get<Image>("FansPanel").color);
        Assert.Equal("LightImage", Get<Image>("AnalyticsPanel").material.name);
    }

    [Fact]
    public void ButtonAndPopupPlayTheirSounds()
    {
        Run("call SoundBtn Play");
        Assert.True(Playing("SoundBtn"));
        Run("call Popup SetActive true");
        Assert.True(Playing("Popup"));
        // Hiding and showing the popup again plays its sound again.
        Run("call Popup SetActive false", "call Popup SetActive true");
        Assert.True(Playing("Popup"));
    }

    [Fact]
    public void PointerEnlargesTheIconUntilItLeaves()
    {
        Published(1);
        Run("call Post0Next OnPointerEnter");
        Assert.Equal(1.2f, Host.Find("Post0NextIcon").transform.localScale.x);
        Run("call Post0Next OnPointerExit");
        Assert.Equal(1, Host.Find("Post0NextIcon").transform.localScale.x);
        // Pressing the pointer down enlarges the icon just like hovering over it.
        Run("call Post0Back OnPointerDown");
        Assert.Equal(1.2f, Host.Find("Post0BackIcon").transform.localScale.x);
    }

    [Fact]
    public void FeedHidesPostContentFarOffScreenAndShowsItBack()
    {
        Published(1);
        // Content moved to 1620 or to −540 is hidden, while at −100 it is shown again.
        Run("move Post0Content 1620", "wait 0.02");
        Assert.False(Active("Post0Content"));
        Run("move Post0Content -100", "wait 0.02");
        Assert.True(Active("Post0Content"));
        Run("move Post0Content -540", "wait 0.02");
        Assert.False(Active("Post0Content"));
    }
}
