/*
 * Builds the game's objects for one run. Player.Begin first puts the player into loading mode, in
 * which adding components or deactivating objects wakes nothing, and Player.Load last wakes every
 * behaviour then active in the hierarchy. In between, Make and Add create named objects under
 * their parents, Set writes fields by name through reflection, private ones included, and
 * listeners are attached to sliders and toggles as a scene's UI events would be. Several lists
 * share indexes, for example PanelNames with the panel and label lists and with the MainController
 * panel fields, so their orders must stay aligned. Mixer stays shared after the build, and
 * Host.Show reads its volumes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The scene that Unity would load: objects, components and their serialized fields, private ones
/// too, and the UI events' wiring. Sprites, clips and materials are blank named placeholders.
/// </summary>
public static class Scene
{
    /// <summary>
    /// During loading SetActive only records the flag, so an object made inactive here keeps its
    /// behaviours asleep at Load. A null parent leaves the object at the top level.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Each call makes a new GameObject, named name, just for this component rather than adding to
    /// an existing object.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    // Sets serialized fields by name, as Unity's loader does: name, value, name, value...
    static void Set(object target, params object[] fields)
    {
        // Fields come as name and value pairs. The name must match an instance field of the
        // target's runtime type exactly, public or not, or GetField returns null.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }

    static T Asset<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static AudioSource Source(GameObject on, string clip, float length)
    {
        // The clip's length matters here: a playing source stops itself once its time reaches that
        // length.
        var source = on.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip, length = length };
        return source;
    }

    /// <summary>
    /// Indexes into this array line up with the panels and labels lists built from it. Each label's
    /// object name swaps Panel for Label and its text drops Panel, so FansPanel gives an object
    /// FansLabel reading Fans.
    /// </summary>
    public static readonly string[] PanelNames = { "AnalyticsPanel", "FansPanel", "PromotionPanel", "AdvertisementPanel", "MarketingPanel", "AffiliatePanel", "ReportsPanel", "ShopPanel" };

    public static AudioMixer Mixer;

    /// <summary>
    /// Builds the scene and wakes it; Player.Frame then runs it.
    /// </summary>
    public static void Build()
    {
        // Must run before any object is made. It empties the object list, resets time, key state
        // and the cached saved values, sets a 1920x1080 screen and turns loading on.
        Player.Begin();
        Mixer = Asset<AudioMixer>("MasterMixer");
        var camera = Add<Camera>("MainCamera");
        var canvas = Make("Canvas");

        // Menu panels and their labels
        var panels = new List<Image>();
        foreach (var name in PanelNames)
        {
            var panel = Add<Image>(name, canvas);
            panel.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500, 0);
            panels.Add(panel);
        }
        var menu = Add<MenuControllSystem>("Menu", canvas);
        menu.gameObject.AddComponent<Image>();
        menu.Clear = new Color(1, 1, 1, 0);
        menu.Selected = new Color(1, 0.8f, 0);
        var labels = new List<Text>();
        foreach (var name in PanelNames)
        {
            labels.Add(Label(name.Replace("Panel", "Label"), menu.gameObject, name.Replace("Panel", "")));
        }
        menu.allButtons = labels.ToArray();

        // Balance and the first business
        var gameHandler = Add<GameHandler>("GameHandler", canvas);
        var balanceText = Label("BalanceText", gameHandler.gameObject);
        // balanceText is private, hence Set rather than a plain assignment.
        Set(gameHandler, "balanceText", balanceText);
        var business = Add<BusinessUI>("BusinessPrefab_0", panels[0].gameObject);
        var bar = Add<ProgressBar>("BusinessBar", business.gameObject);
        Set(bar, "content", Add<Image>("BusinessFill", bar.gameObject));
        // With income 15 and duration 2, a StartTimerClick followed by about 100 frames of 0.02 s
        // adds 15 to the balance.
        Set(business, "income", 15.0, "duration", 2f, "progressBar", bar);

        // Main controller, preview and Escape menu
        var mc = Add<MainController>("MainController");
        Set(mc, "persistData", mc.gameObject.AddComponent<PersistData>());
        // CanvasPreview starts inactive, so everything under it, both preview panels and the two
        // buttons included, stays inactive in the hierarchy and asleep until it is activated.
        mc.canvasPreview = Make("CanvasPreview", canvas, false);
        mc.imagePreviewPanel = Make("ImagePreviewPanel", mc.canvasPreview);
        mc.previewImage = Add<Image>("PreviewImage", mc.imagePreviewPanel);
        mc.videoPreviewPanel = Make("VideoPreviewPanel", mc.canvasPreview);
        mc.videoPlayer = Add<VideoPlayer>("PreviewVideo", mc.videoPreviewPanel);
        mc.videoPlayer.gameObject.AddComponent<AudioSource>();
        mc.rawImage = Add<RawImage>("PreviewRaw", mc.videoPreviewPanel);
        mc.renderTexturePreview = Asset<RenderTexture>("PreviewTexture");
        mc.postBtn = Make("PostBtn", mc.canvasPreview);
        mc.closeBtn = Make("CloseBtn", mc.canvasPreview);
        mc.postCostText = Label("PostCostText", canvas);
        mc.analyticsPanel = panels[0].gameObject;
        mc.fansPanel = panels[1].gameObject;
        mc.promotionPanel = panels[2].gameObject;
        mc.advertisenmentPanel = panels[3].gameObject;
        mc.marketingPanel = panels[4].gameObject;
        mc.affilatePanel = panels[5].gameObject;
        mc.reportsPanel = panels[6].gameObject;
        mc.shopPanel = panels[7].gameObject;
        // EscapeMenu starts inactive, so the Animator on its child EscapePanel is not active in
        // the hierarchy, while EscapeFade sits directly under the active canvas.
        var escape = Add<Image>("EscapeMenu", canvas, false);
        Set(mc, "image", escape, "panel", Add<Animator>("EscapePanel", escape.gameObject), "panelFade", Add<Animator>("EscapeFade", canvas));

        // The feed: an image post, a video post and one more image post
        var feed = Make("Feed", canvas);
        // One cost per post; the array's length sets how many posts are made.
        double[] costs = { 10, 20, 2500 };
        var allPosts = new List<GameObject>();
        for (int i = 0; i < costs.Length; i++)
        {
            bool video = i == 1;
            string n = "Post" + i;
            // Posts start inactive. Because GameObject.FindGameObjectsWithTag searches only active
            // objects, the post tag finds none of them until they are activated.
            var post = Make(n, feed, false);
            post.tag = "post";
            var content = Make(n + "Content", post);
            // Content y is 540 - 600 * i, giving 540, -60 and -660 for the three posts.
            content.transform.position = new Vector3(0, 540 - 600 * i, 0);
            var caption = Label(n + "Caption", content);
            var language = post.AddComponent<LanguageSystem>();
            language.post = true;
            // Each language holds one string, matched by index to the single caption in _Texts.
            language._engLang = new List<string> { "Post " + i };
            language._rusLang = new List<string> { "Пост " + i };
            Set(language, "_Texts", new[] { caption });
            // Counts grow with the index: fans 150, 300 and 450, followers 40, 80 and 120.
            Set(post.AddComponent<LikeDatas>(), "fansCount", 150.0 * (i + 1), "followersCount", 40.0 * (i + 1), "postNum", i, "fansCountText", Label(n + "Fans", content), "followerCountText", Label(n + "Followers", content));
            Set(post.AddComponent<PostData>(), "rectTransform", content.GetComponent<RectTransform>());

            var sprites = new[] { Asset<Sprite>(n + "_a"), Asset<Sprite>(n + "_b"), Asset<Sprite>(n + "_c") };
            var image = Add<Image>(n + "Image", content);
            image.sprite = sprites[0];
            var buttons = new List<GameObject>();
            // ImageListButton later receives these in Next, Back order.
            foreach (var side in new[] { "Next", "Back" })
            {
                var button = Add<Button>(n + side, content);
                button.gameObject.AddComponent<PressedBtn>();
                Make(n + side + "Icon", button.gameObject);
                buttons.Add(button.gameObject);
            }
            // The video panel is active only for the video post, Post1, yet its player stays
            // disabled in every case.
            var videoPanel = Make(n + "Video", content, video);
            var inline = videoPanel.AddComponent<VideoPlayer>();
            inline.clip = video ? Asset<VideoClip>(n + "Clip") : null;
            // Disabled after the clip is set; here, re-enabling a player whose playOnAwake is true
            // starts it.
            inline.enabled = false;
            var playVideo = post.AddComponent<PlayVideo>();
            playVideo._videoPlayer = inline;
            // A 30 s clip, so a started source stops on its own after about 1500 frames.
            playVideo._audioSource = Source(videoPanel, n + "Audio", 30);
            playVideo.playButton = Make(n + "Play", videoPanel);
            Set(playVideo, "previewImage", image, "videoPlayer", inline, "rawImage", videoPanel.AddComponent<RawImage>(), "ImageListButton", buttons.ToArray(), "VideoPanel", videoPanel, "allImages", sprites);

            mc.posts.Add(new MainController.Posts { levelID = i, postCost = costs[i], ifVideo = video, imagePreview = sprites[0], videoClip = inline.clip });
            allPosts.Add(post);
        }
        mc.allPosts = allPosts.ToArray();

        // Loading screen and tutorial
        mc.loaderPanel = Make("Loader", canvas);
        var slider = Add<Slider>("LoadingSlider", mc.loaderPanel);
        slider.gameObject.AddComponent<SliderRunTo1>();
        var percent = Label("LoadingText", mc.loaderPanel);
        var pass = percent.gameObject.AddComponent<SliderValuePass>();
        // Listeners run in the order added, so the percentage text updates before the loader is
        // hidden. The slider clamps at 1, so the hide listener fires once the value reaches 1.
        slider.onValueChanged.AddListener(pass.UpdateProgress);
        slider.onValueChanged.AddListener(value => { if (value >= 1) mc.HideLoading(); });
        var circle = Add<Image>("Circle", mc.loaderPanel).gameObject.AddComponent<CircleSlider>();
        circle.progress = Label("CircleText", circle.gameObject);
        circle.speed = 0.8f;
        Add<JustRotate>("Spinner", mc.loaderPanel);

        var tutorial = Add<TutController>("Tutorial", canvas);
        // TutPanel starts inactive under the active Tutorial object.
        mc.tutPanel = Make("TutPanel", tutorial.gameObject, false);
        Set(tutorial, "mainController", mc, "menuControllSystem", menu, "analiticsRectTransform", panels[0].GetComponent<RectTransform>(), "analiticsText", labels[0]);

        // Settings
        var settings = Add<SettingsData>("Settings", canvas);
        var settingPanels = new List<GameObject>();
        // All five settings panels start inactive, and with them the sliders, toggle and labels
        // placed in them.
        foreach (var name in new[] { "MusicPanel", "SoundPanel", "ResolutionPanel", "ScreenModePanel", "ApplyPanel" })
        {
            settingPanels.Add(Make(name, settings.gameObject, false));
        }
        Set(settings, "fansCount", 1200.0, "followersCount", 300.0, "fansCountText", Label("TotalFans", settings.gameObject), "followerCountText", Label("TotalFollowers", settings.gameObject),
            "musicPanel", settingPanels[0], "soundPanel", settingPanels[1], "resolutionPanel", settingPanels[2], "screenModePanel", settingPanels[3], "applyPanel", settingPanels[4]);

        var music = Add<MusicController>("Music", settings.gameObject);
        var musicSlider = Add<Slider>("MusicSlider", settingPanels[0]);
        // The tag is set while its panel is inactive, so a tag search finds this slider only once
        // MusicPanel is active; the same holds for sfx_sta and SoundPanel.
        musicSlider.tag = "Music_sta";
        // The listener passes the slider itself rather than the new value, so the controller reads
        // the value from the slider.
        musicSlider.onValueChanged.AddListener(delegate { music.musicVolumeChange(musicSlider); });
        Set(music, "masterMixer", Mixer, "musicClips", new[] { new AudioClip { name = "Track1", length = 20 }, new AudioClip { name = "Track2", length = 25 } },
            "musicSource", music.gameObject.AddComponent<AudioSource>(), "musicSlider", musicSlider);

        var sfx = Add<SFXController>("SFX", settings.gameObject);
        var sfxSlider = Add<Slider>("SFXSlider", settingPanels[1]);
        sfxSlider.tag = "sfx_sta";
        sfxSlider.onValueChanged.AddListener(delegate { sfx.sfxVolumeChange(sfxSlider); });
        Set(sfx, "masterMixer", Mixer, "sfxClips", new[] { new AudioClip { name = "Click", length = 0.3f } }, "audioSource", Source(sfx.gameObject, "Click", 0.3f), "sfxSlider", sfxSlider);

        var resolution = Add<ResolutionSystem>("Resolution", settings.gameObject);
        var resolutionSlider = Add<Slider>("ResolutionSlider", settingPanels[2]);
        resolutionSlider.onValueChanged.AddListener(delegate { resolution.ChangedValue(); });
        var modeToggle = Add<Toggle>("ModeToggle", settingPanels[3]);
        modeToggle.onValueChanged.AddListener(delegate { resolution.ChangeModeValue(modeToggle); });
        Set(resolution, "resolutions", new List<Vector2> { new Vector2(1280, 720), new Vector2(1920, 1080), new Vector2(2560, 1440) },
            "resolutionText", Label("ResolutionText", settingPanels[2]), "sliderValue", resolutionSlider);

        // ModeSystem gets its own LightText and LightImage materials, which are separate objects
        // from the same-named ones given to Theme below.
        Set(Add<ModeSystem>("ModeSystem", canvas), "DarkCameraColor", new Color(0.1f, 0.1f, 0.1f), "LightCameraColor", new Color(0.9f, 0.9f, 0.9f),
            "DarkMainColor", new Color(0.2f, 0.2f, 0.2f), "LightMainColor", new Color(1, 1, 1), "mainCamera", camera, "MainPanels", panels.ToArray(),
            "textMat", Asset<Material>("LightText"), "imageMat", Asset<Material>("LightImage"));
        var theme = Add<SetUpMaterial>("Theme", canvas);
        theme.TextMat = new Material { name = "LightText", color = new Color(0, 0, 0) };
        theme.ImageMat = new Material { name = "LightImage", color = new Color(1, 1, 1) };
        theme.TextMat2 = new Material { name = "DarkText", color = new Color(1, 1, 1) };
        theme.ImageMat2 = new Material { name = "DarkImage", color = new Color(0.2f, 0.2f, 0.2f) };
        theme.text = new[] { mc.postCostText, balanceText };
        theme.textImage = new[] { menu.GetComponent<Image>() };
        theme.image = new[] { panels[0], panels[1] };

        // Languages, sounds and the popup
        var main = Add<LanguageSystem>("Language", canvas);
        main._engLang = new List<string> { "Settings", "Music" };
        main._rusLang = new List<string> { "Настройки", "Музыка" };
        // The two labels take the English or Russian strings by index: SettingsTitle the first and
        // MusicTitle the second.
        Set(main, "_Texts", new[] { Label("SettingsTitle", settings.gameObject), Label("MusicTitle", settingPanels[0]) });
        var translate = Add<TranslateInfo>("TranslateInfo", canvas);
        translate.laguageEng = new List<string> { "Buy a post to grow your fans" };
        translate.laguageRus = new List<string> { "Купите пост, чтобы растить фанатов" };
        Set(translate, "texts", new[] { Label("InfoText", translate.gameObject) });
        var sound = Add<PlayAudio>("SoundBtn", canvas);
        sound.ass = Source(sound.gameObject, "Click", 0.3f);
        // Popup starts inactive. Activating it later through SetActive is what runs its Awake and
        // OnEnable.
        var popup = Add<PlayOnEable>("Popup", canvas, false);
        Set(popup, "audio", Source(popup.gameObject, "PopupSound", 1));

        // Ends loading and wakes, in creation order, each behaviour whose object is active in the
        // hierarchy: Awake once, then OnEnable if the behaviour is enabled. Start waits for the
        // first Player.Frame.
        Player.Load();
    }
}
