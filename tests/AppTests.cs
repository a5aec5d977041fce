/*
 * Checks the app-wide singletons in a scene that SceneTest rebuilds for each test. It covers the
 * splash's launch counting and timed load, GameManager flags kept in PlayerPrefs, level locking,
 * how often ads show, the home button, SoundManager playback and the settings panel. Time moves
 * only through Host.Frame and Host.RunSeconds, so each timed scene change is checked right after
 * the simulated time that should cause it. Results are read back from PlayerPrefs keys and the
 * active scene name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Splash, game state, ads, home button, sound, settings panel.
public class AppTests : SceneTest
{
    [Fact]
    public void SplashCountsTheLaunchAndLoadsMainMenuAfterTwoSeconds()
    {
        // The page number is seeded to 4 so that the later check for 1 shows the splash resets it,
        // rather than reading a default.
        PlayerPrefs.SetInt("PageNo", 4);
        Text text = FirstScene.BuildSplash();
        // One simulated second falls short of the two-second load, so the splash must still be the
        // active scene.
        Host.RunSeconds(1f);

        Assert.Equal("Downloading... Loading games", text.text);
        // The base constructor wipes PlayerPrefs before building the managers, so 2 counts every
        // launch increment made since that wipe.
        Assert.Equal(2, PlayerPrefs.GetInt("LAUNCH_COUNT"));
        Assert.Equal(1, PlayerPrefs.GetInt("SessionCount"));
        Assert.Equal(1, Game.GetPageNo());
        Assert.Equal("Splash", Scene);
        // 1 + 1.1 = 2.1 seconds crosses the two-second mark, so the main menu must now be loaded.
        Host.RunSeconds(1.1f);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void GameStateFlagsAreKeptInPlayerPrefs()
    {
        Game.SetParentMode(true);
        // The wipe leaves vibration off, so this toggle turns it on and the one further down turns
        // it off again: each call flips the flag.
        Game.ToggleVibration();
        Game.SetPageNo(3);
        Game.SetPage1(false);
        Game.RemoveAdsBuyed(true);
        // This flag is read back below through isContentBuyed.
        Game.BuyedPage2(true);
        Game.SubscriptionBuyed(true);

        Assert.True(Game.isParentMode() && Game.isVibration() && !Game.isPage1());
        Assert.True(Game.isRemoveAdsBuyed() && Game.isContentBuyed() && Game.isSubscriptionBuyed());
        Assert.Equal(3, Game.GetPageNo());
        // The subscription is also checked under its raw key as 1, which pins the stored form.
        Assert.Equal(1, PlayerPrefs.GetInt("Subscription"));
        Game.ToggleVibration();
        Assert.False(Game.isVibration());
    }

    [Fact]
    public void SetLevelsLocksEightToThirtySevenAndFortyFourToSeventyThreeAndOpenLevelsUnlocksAll()
    {
        Game.SetLevels();
        // Scenes 2–7 and 38–43 stay open, and the edge values 7/8, 37/38, 43/44 and 73 pin both
        // ends of each locked range ("Scene N Locked", 1 locked, 0 open).
        foreach (int scene in new[] { 2, 7, 38, 43 }) Assert.Equal(0, PlayerPrefs.GetInt("Scene " + scene + " Locked"));
        foreach (int scene in new[] { 8, 37, 44, 73 }) Assert.Equal(1, PlayerPrefs.GetInt("Scene " + scene + " Locked"));

        Game.OpenLevels();
        // Every scene from 2 to 73 is checked, not just the edges, so OpenLevels must clear the
        // whole span.
        for (int scene = 2; scene <= 73; scene++) Assert.Equal(0, PlayerPrefs.GetInt("Scene " + scene + " Locked"));

        Game.SubscriptionBuyed(true);
        // With a subscription, SetLevels must leave scene 8, the first one it otherwise locks,
        // open.
        Game.SetLevels();
        Assert.Equal(0, PlayerPrefs.GetInt("Scene 8 Locked"));
    }

    [Fact]
    public void AfterFourLaunchesEveryThirdSceneChangeShowsAnAd()
    {
        // Five launches is one past the count of 4 that the theory below shows still blocks ads.
        PlayerPrefs.SetInt("LAUNCH_COUNT", 5);
        // The shown counter lives on a singleton, so only the change across the loop is compared.
        int shown = admob.Admob.Instance().shown;
        for (int i = 0; i < 6; i++) Game.ShowAd();
        // Six calls giving two ads means one ad for every three calls.
        Assert.Equal(shown + 2, admob.Admob.Instance().shown);
        // ADS_COUNT ends at 7 after six calls from a wiped start.
        Assert.Equal(7, PlayerPrefs.GetInt("ADS_COUNT"));
    }

    [Theory]
    [InlineData(4, false, false)]
    [InlineData(5, true, false)]
    [InlineData(5, false, true)]
    public void NoAdBeforeTheFifthLaunchNorWithAdsRemovedOrASubscription(int launches, bool removeAds, bool subscription)
    {
        // Each row blocks ads a different way: only 4 launches, ads removed, or a subscription.
        // Otherwise six calls would show two ads, as in the test above.
        PlayerPrefs.SetInt("LAUNCH_COUNT", launches);
        Game.RemoveAdsBuyed(removeAds);
        Game.SubscriptionBuyed(subscription);
        int shown = admob.Admob.Instance().shown;
        for (int i = 0; i < 6; i++) Game.ShowAd();
        Assert.Equal(shown, admob.Admob.Instance().shown);
    }

    [Fact]
    public void HomeButtonIsPlacedAndAPressGoesToMainMenu()
    {
        RectTransform rect = UI("Anchor").GetComponent<RectTransform>();
        // A top-left anchor and pivot differ from the defaults, so copying them onto the button is
        // visible.
        rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0, 1);
        // The rect's anchors and pivot are expected on Canvas/Home, and the vector becomes its
        // anchored position (x 60).
        Game.SetHomeButton(new Vector2(60, -60), rect);
        RectTransform home = Game.transform.Find("Canvas/Home").GetComponent<RectTransform>();
        Assert.True(home.gameObject.activeSelf);
        Assert.Equal(rect.anchorMin, home.anchorMin);
        Assert.Equal(rect.anchorMax, home.anchorMax);
        Assert.Equal(rect.pivot, home.pivot);
        Assert.Equal(60, home.anchoredPosition.x);

        // Outside parent mode a press alone leads, one frame later, to the main menu; it also
        // hides the button and stores 1 under HOME_BUTTON.
        Game.ButtonPressedDown();
        Host.Frame();
        Assert.Equal("MainMenu", Scene);
        Assert.False(home.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("HOME_BUTTON"));
    }

    [Fact]
    public void InParentModeHomeMustBeHeldThreeSecondsAndAShortPressOnlyHidesTheTopBar()
    {
        Game.SubscriptionBuyed(true);
        Game.SetParentMode(true);
        GameObject topBar = Game.transform.Find("Canvas/Top").gameObject;

        // The top bar stays visible while the button is held.
        Game.ButtonPressedDown();
        Assert.True(topBar.activeSelf);
        Host.RunSeconds(1f);
        // Releasing after one second, short of the three-second hold, only hides the top bar, and
        // the scene stays on the splash.
        Game.ButtonUp();
        Host.Frame();
        Assert.False(topBar.activeSelf);
        Assert.Equal("Splash", Scene);

        Game.ButtonPressedDown();
        // Holding for 3.1 seconds crosses the three-second threshold and leaves for the main menu
        // with no release.
        Host.RunSeconds(3.1f);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void SoundManagerPlaysMusicClicksOneShotsAndStopsAll()
    {
        AudioSource music = Sound.Music.GetComponent<AudioSource>();
        AudioSource sfx = Sound.SoundSFX.GetComponent<AudioSource>();
        // Music is expected to loop on its own source, and the click plays on the effects source.
        Sound.PlayBGMusic();
        Sound.PlayButtonClickSound();
        Sound.PlayOneShotClipAt(Sound.clickSound, Vector3.zero, 1f);
        Sound.PlayOneShotWithDelay(Sound.clickSound, 1f, 0.5f);
        Assert.True(music.isPlaying && music.loop && sfx.isPlaying);
        Assert.Same(Sound.clickSound, sfx.clip);
        Assert.Equal(1, Count("one shot audio"));

        // The "one shot audio" object must be gone within 1.1 seconds, while the delayed "audio
        // with delay" object still exists.
        Host.RunSeconds(1.1f);
        Assert.Equal(0, Count("one shot audio"));
        Assert.Equal(1, Count("audio with delay"));
        Sound.StopAllSounds();
        Assert.False(music.isPlaying);

        // With music toggled off, PlayMusic must neither enable nor start the source. The default
        // of 1 in the read separates a stored 0 from a missing key.
        Sound.ToggleMusic();
        Sound.PlayMusic(Sound.clickSound, 0.5f);
        Assert.False(music.enabled || music.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
    }

    [Fact]
    public void WithEffectsOffNoSoundPlays()
    {
        // One toggle turns effects off, so every play call below must start no source and create
        // no temporary object, and SFX stores 0.
        Sound.ToggleSFX();
        Sound.PlayButtonClickSound();
        Sound.PlaySFX(Sound.clickSound);
        Sound.PlayRandomSound();
        Sound.PlayOneShotClipAt(Sound.clickSound, Vector3.zero, 1f);
        Sound.PlayOneShotWithDelay(Sound.clickSound, 1f, 0.5f);

        Assert.False(Sound.SoundSFX.GetComponent<AudioSource>().isPlaying || Sound.RandomSFX.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Count("one shot audio") + Count("audio with delay"));
        Assert.Equal(0, PlayerPrefs.GetInt("SFX", 1));
    }

    /// <summary>
    /// Builds the names Settings looks up: a canvas with UIPanel/TopBar, and PanelSetting holding
    /// the ParentMode, Music, Sound and Vibration images. The holder stays inactive until every
    /// field is set, so its startup code sees a complete object, and the closing frame runs Start.
    /// An IAPManager exists first for the panel's purchase buttons.
    /// </summary>
    Settings BuildSettings(out GameObject panel)
    {
        new GameObject("IAPManager").AddComponent<IAPManager>();
        GameObject canvas = UI("Canvas");
        UI("TopBar", UI("UIPanel", canvas));
        panel = UI("PanelSetting", canvas);
        panel.SetActive(false);
        ImageOn("ParentMode", panel);
        GameObject holder = new GameObject("Settings");
        holder.SetActive(false);
        Settings settings = holder.AddComponent<Settings>();
        settings.canvas = canvas;
        settings.PanelSetting = panel;
        settings.musicSprite = Sprites(2);
        settings.soundSprite = Sprites(2);
        settings.vibrationSprite = Sprites(2);
        // Parent mode gets three sprites against two for each toggle, because the test below shows
        // indices 1 and 2.
        settings.parentModeSprites = Sprites(3);
        settings.music = ImageOn("Music", panel).gameObject;
        settings.sound = ImageOn("Sound", panel).gameObject;
        settings.vibration = ImageOn("Vibration", panel).gameObject;
        panel.SetActive(true);
        holder.SetActive(true);
        Host.Frame();
        return settings;
    }

    [Fact]
    public void SettingsTogglesShowTheirIcons()
    {
        GameObject panel;
        Settings settings = BuildSettings(out panel);
        Image sound = settings.sound.GetComponent<Image>();
        // At startup sound and music show sprite 1 and vibration shows sprite 0; each toggle swaps
        // to the other index.
        Assert.Same(settings.soundSprite[1], sound.sprite);
        Assert.Same(settings.musicSprite[1], settings.music.GetComponent<Image>().sprite);
        Assert.Same(settings.vibrationSprite[0], settings.vibration.GetComponent<Image>().sprite);
        Assert.True(Sound.isMusicPlaying());

        settings.ToggleSound();
        settings.ToggleMusic();
        settings.ToggleVibration();
        Assert.Same(settings.soundSprite[0], sound.sprite);
        Assert.Same(settings.musicSprite[0], settings.music.GetComponent<Image>().sprite);
        Assert.Same(settings.vibrationSprite[1], settings.vibration.GetComponent<Image>().sprite);
        // The panel's sound and music toggles must also switch SoundManager off and stop the
        // music, while vibration flips on.
        Assert.False(Sound.isSoundEnabled() || Sound.isMusicEnabled() || Sound.isMusicPlaying());
        Assert.True(Game.isVibration());

        settings.CloseButton();
        Assert.False(panel.activeSelf);
        // The menu loads only after a frame.
        settings.MainMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void SettingsParentModeNeedsASubscriptionAndTheOtherButtonsDoTheirPart()
    {
        GameObject panel;
        Settings settings = BuildSettings(out panel);
        Image parentMode = panel.transform.Find("ParentMode").GetComponent<Image>();

        Game.SubscriptionBuyed(true);
        // With a subscription, the first press turns parent mode on with sprite 2, and the second
        // press shows sprite 1.
        settings.ParentModeButton();
        Assert.True(Game.isParentMode());
        Assert.Same(settings.parentModeSprites[2], parentMode.sprite);
        settings.ParentModeButton();
        Assert.Same(settings.parentModeSprites[1], parentMode.sprite);

        // Link buttons are checked through Application.openedURL, which the base constructor
        // clears.
        settings.FacebookButton();
        Assert.Equal("http://www.Facebook.com/SampleStudio", Application.openedURL);
        settings.YoutubeButton();
        Assert.Equal("http://www.YouTube.com/c/SampleStudio", Application.openedURL);
        // Restore and Info are only required to run here without throwing.
        settings.RestoreButton();
        settings.InfoButton();

        GameObject topBar = settings.canvas.transform.Find("UIPanel/TopBar").gameObject;
        // This hold hides the top bar once two seconds pass, unlike the three seconds of the home
        // button.
        settings.ButtonPressedDown("hold");
        Assert.True(topBar.activeSelf);
        Host.RunSeconds(2.1f);
        Assert.False(topBar.activeSelf);

        // Without a subscription, the parent-mode button loads the "Subscript" scene and leaves
        // parent mode off.
        Game.SubscriptionBuyed(false);
        settings.ParentModeButton();
        Host.Frame();
        Assert.Equal("Subscript", Scene);
        Assert.False(Game.isParentMode());
    }
}
