/*
 * Drives IAPManager and the subscription screen through the UnityPurchasing hooks. Approve
 * completes a purchase from the store side, receiptForTest supplies receipt contents, and
 * unapproved buys are answered as failed. The constructor builds the manager with a debug prefab
 * and a hidden panel, then runs one frame so its startup runs. Console output is captured to see
 * which store callbacks fired, and PlayerPrefs flags, level locks and the active scene show the
 * effect.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The subscription screen and purchases, against the billing stand-in.
public class PurchaseTests : SceneTest
{
    IAPManager iap;
    GameObject debugPanel;

    public PurchaseTests()
    {
        // The manager clones this prefab for each debug line, and the receipt test counts five of
        // them.
        GameObject debugText = Prefab("DebugText", typeof(Text));
        debugPanel = UI("DebugInfoPanel");
        debugPanel.SetActive(false);
        iap = new GameObject("IAPManager").AddComponent<IAPManager>();
        iap.DebugText = debugText;
        iap.DebugInfoPanel = debugPanel;
        Host.Frame();
    }

    /// <summary>
    /// Redirects Console to a buffer for the action and restores the previous writer in finally, so
    /// a throwing action still leaves the console intact while its exception propagates.
    /// </summary>
    static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void TheStoreAnswersUnpaidSoABuyUnlocksNothing()
    {
        Game.SetLevels();
        // An unapproved buy logs OnPurchaseFailed, sets no flag, leaves the levels locked by
        // SetLevels and keeps the splash scene.
        string log = Logged(iap.BuySubscription);
        Host.Frame();

        Assert.Contains("OnPurchaseFailed", log);
        Assert.False(Game.isSubscriptionBuyed() || Game.isRemoveAdsBuyed());
        Assert.Equal(1, PlayerPrefs.GetInt("Scene 73 Locked"));
        Assert.Equal("Splash", Scene);
    }

    [Fact]
    public void AnApprovedSubscriptionUnlocksLevelsRemovesAdsAndLoadsMainMenu()
    {
        Game.SetLevels();
        // Approve completes the purchase, and one frame later both flags are set, scene 73 is open
        // and the main menu has loaded.
        UnityPurchasing.Approve(IAPManager.BUY_SUBSCRIPTION);
        Host.Frame();

        Assert.True(Game.isSubscriptionBuyed() && Game.isRemoveAdsBuyed());
        Assert.Equal(0, PlayerPrefs.GetInt("Scene 73 Locked"));
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void AnApprovedRemoveAdsAlsoSubscribesButStaysInTheScene()
    {
        // Remove-ads sets both flags as well but loads no scene.
        UnityPurchasing.Approve(IAPManager.REMOVE_ADS);
        Host.Frame();
        Assert.True(Game.isSubscriptionBuyed() && Game.isRemoveAdsBuyed());
        Assert.Equal("Splash", Scene);
    }

    [Fact]
    public void RestoreAsksTheStoreOnlyOnApplePlatforms()
    {
        // On the Linux platform set by the base constructor, restore is refused; as iPhone it runs
        // and logs "continuing: True".
        Assert.Contains("Not supported on this platform", Logged(iap.RestorePurchases));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("RestorePurchases continuing: True", Logged(iap.RestorePurchases));
    }

    [Fact]
    public void AnExpiredSubscriptionInTheReceiptIsTakenBackAndTheLevelsLocked()
    {
        Game.SubscriptionBuyed(true);
        Game.OpenLevels();
        // The receipt fields are separated by semicolons with the product id first. The end date
        // lies in the past, so the subscription is revoked and scene 8 locks again.
        UnityPurchasing.receiptForTest = IAPManager.BUY_SUBSCRIPTION + ";2020-01-01;2020-02-01;0001-01-01";
        iap.InitializePurchasing();

        Assert.False(Game.isSubscriptionBuyed());
        Assert.Equal(1, PlayerPrefs.GetInt("Scene 8 Locked"));
        // The receipt check writes debug lines into the panel: five children, the second reading
        // "PRODUCTID: " plus the id, and the third at (10, 50, 0).
        Assert.True(debugPanel.activeSelf);
        Assert.Equal(5, debugPanel.transform.childCount);
        Assert.Equal("PRODUCTID: " + IAPManager.BUY_SUBSCRIPTION, debugPanel.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(new Vector3(10, 50, 0), debugPanel.transform.GetChild(2).localPosition);
    }

    [Fact]
    public void AnActiveSubscriptionInTheReceiptIsKept()
    {
        Game.SubscriptionBuyed(true);
        // An end date 30 days after today keeps the subscription.
        UnityPurchasing.receiptForTest = IAPManager.BUY_SUBSCRIPTION + ";2020-01-01;" + DateTime.Now.AddDays(30).ToString("yyyy-MM-dd") + ";0001-01-01";
        iap.InitializePurchasing();
        Assert.True(Game.isSubscriptionBuyed());
    }

    /// <summary>
    /// Builds the names SubscriptionScene looks up under one canvas: SubscriptionPopUp with
    /// Panel/Buy, Panel/IntimationMessage and TopBar, plus ParentGate. Fields are set on an
    /// inactive holder that is then activated, and one frame runs its startup. The input field
    /// starts as "123" so that clearing it shows.
    /// </summary>
    SubscriptionScene BuildSubscriptionScreen()
    {
        GameObject canvas = UI("Canvas");
        GameObject popUp = UI("SubscriptionPopUp", canvas);
        GameObject panel = UI("Panel", popUp);
        ImageOn("Buy", panel);
        UI("IntimationMessage", panel);
        UI("TopBar", popUp);
        ImageOn("ParentGate", canvas);
        GameObject holder = new GameObject("SubscriptionScene");
        holder.SetActive(false);
        SubscriptionScene screen = holder.AddComponent<SubscriptionScene>();
        screen.canvas = canvas;
        screen.message = UI("Message", canvas);
        screen.inputField = UI("InputField", canvas);
        screen.inputField.AddComponent<InputField>().text = "123";
        screen.PrivacyPanel = UI("PrivacyPanel", canvas);
        screen.cancelSubscriptionSprite = Blank(2, 2);
        holder.SetActive(true);
        Host.Frame();
        return screen;
    }

    [Fact]
    public void HoldingBuyPastThreeCountedSecondsAsksTheStoreAndAShortHoldDoesNot()
    {
        // "Show PopUp" starts at 1; the short hold leaves it at 1 and the long hold clears it to
        // 0.
        PlayerPrefs.SetInt("Show PopUp", 1);
        SubscriptionScene screen = BuildSubscriptionScreen();
        GameObject topBar = screen.canvas.transform.Find("SubscriptionPopUp/TopBar").gameObject;

        string log = Logged(() =>
        {
            // Releasing at 3.5 seconds makes no store call, while holding 4.1 seconds does, so the
            // counted hold needs more than 3.5 seconds.
            screen.ButtonPressedDown();
            Host.RunSeconds(3.5f);
            screen.ButtonUp();
        });
        Assert.DoesNotContain("OnPurchaseFailed", log);
        Assert.False(topBar.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Show PopUp"));

        log = Logged(() =>
        {
            screen.ButtonPressedDown();
            Assert.True(topBar.activeSelf);
            Host.RunSeconds(4.1f);
        });
        Assert.Contains("OnPurchaseFailed", log);
        Assert.Equal(0, PlayerPrefs.GetInt("Show PopUp"));
        Assert.False(Game.isSubscriptionBuyed());
    }

    [Fact]
    public void WithASubscriptionBuyOpensTheStorePage()
    {
        Game.SubscriptionBuyed(true);
        SubscriptionScene screen = BuildSubscriptionScreen();
        // With a subscription, Buy shows the cancel sprite and the intimation message is hidden. A
        // press opens the store's subscription help page instead of buying.
        Assert.Same(screen.cancelSubscriptionSprite, screen.canvas.transform.Find("SubscriptionPopUp/Panel/Buy").GetComponent<Image>().sprite);
        Assert.False(screen.canvas.transform.Find("SubscriptionPopUp/Panel/IntimationMessage").gameObject.activeSelf);

        screen.ButtonPressedDown();
        Assert.StartsWith("https://support.google.com/googleplay/", Application.openedURL);
    }

    [Fact]
    public void SubscriptionScreenButtons()
    {
        SubscriptionScene screen = BuildSubscriptionScreen();
        Transform canvas = screen.canvas.transform;
        // The pop-up is hidden first, so BackToSubscription must be what shows it again.
        canvas.Find("SubscriptionPopUp").gameObject.SetActive(false);

        // Back hides the parent gate and message, shows the pop-up and clears the input field.
        screen.BackToSubscription();
        Assert.False(canvas.Find("ParentGate").gameObject.activeSelf || screen.message.activeSelf);
        Assert.True(canvas.Find("SubscriptionPopUp").gameObject.activeSelf);
        Assert.Equal(string.Empty, screen.inputField.GetComponent<InputField>().text);

        screen.ShowPrivacyPolicy();
        Assert.True(screen.PrivacyPanel.activeSelf);
        screen.BackFromPrivacyPanel();
        Assert.False(screen.PrivacyPanel.activeSelf);
        screen.PrivacyPolicy();
        Assert.Equal("http://samplestudio.example/privacy-policy/", Application.openedURL);
        screen.TermsOfUse();
        Assert.Equal("http://samplestudio.example/terms/", Application.openedURL);
        // The restore and no-ads buttons are checked only through what they log.
        Assert.Contains("RestorePurchases", Logged(screen.RestoreButton));
        Assert.Contains("OnPurchaseFailed", Logged(screen.NoAdsButton));

        screen.CloseButton();
        Host.Frame();
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void BackWithThePopUpFlagLeavesForMainMenu()
    {
        PlayerPrefs.SetInt("Show PopUp", 1);
        SubscriptionScene screen = BuildSubscriptionScreen();
        // With "Show PopUp" set, Back leaves for the main menu and clears the flag.
        screen.BackToSubscription();
        Host.Frame();
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("Show PopUp"));
    }
}
