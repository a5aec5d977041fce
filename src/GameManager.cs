/*
 * Keeps one game object alive across scenes that owns the saved settings and purchase flags, the
 * interstitial ad timing, the scene lock keys and the home button. Setters write a flag to
 * PlayerPrefs and save it. The is-getters reread the stored value into the matching field, so the
 * saved value wins over the cached one. A home press goes through ButtonPressedDown. With a
 * subscription and parent mode on, it starts a one-second counter that Update or ButtonUp settle
 * through StopCount; otherwise it loads MainMenu at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using admob;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake to run; any later copy destroys its own game object.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Cached copies of saved flags; ShowAd reads the ad flags straight from here, while the
    /// is-getters refresh them from PlayerPrefs on each call.
    /// </summary>
    private bool bRemoveAds, bContentBuyed, bSubscriptionBuyed, bPage1, bVibration, bParentMode,bComingThroughSplash;

    private float widthOfCanvas, heightOfCanvas;

    private int pageNo;

    private RectTransform myRect;

    private int currentSceneIndex;
    private int AdCounter;

    public GameObject detector;
    private GameObject topBar;
    private bool bPressed;
    /// <summary>
    /// Seconds counted by StartCount during a parent-mode home press; 3 or more means the press was
    /// held long enough to leave.
    /// </summary>
    private int count = 3;
    private GameObject homeButton;

    public bool bFreshInstall= true;

    public delegate void DelegateParentMode();
    /// <summary>
    /// Raised on every ButtonPressedDown, but only when at least one handler is attached.
    /// </summary>
    public static event DelegateParentMode ParentModeCallback;
    private string admobUIDAndroid = "ca-app-pub-0000000000000000/0000000000";

    // Make sure to call this function at the starting of Scene;
    void Awake() //only one single copy of our gamecontroller
    {
        if (instance == null)
        {
            instance = this;

            int launchCount = PlayerPrefs.GetInt("ApplicationLaunchCount", 0);
            // The flags are read here only when the stored launch count is exactly 1; with any
            // other count they keep their false defaults, so the check below sees no purchase and
            // sets up ads.
            if (launchCount == 1)
            {
                bRemoveAds = PlayerPrefs.GetInt("Remove Ads", 0) > 0 ? true : false;

                // Page1 defaults to 1, so a never-saved value reads as true, unlike the other
                // flags.
                bPage1 = PlayerPrefs.GetInt("Page1", 1) > 0 ? true : false;

                bVibration = PlayerPrefs.GetInt("Vibration", 0) > 0 ? true : false;

                bSubscriptionBuyed = PlayerPrefs.GetInt("Subscription", 0) > 0 ? true : false;

                bParentMode = PlayerPrefs.GetInt("ParentMode", 0) > 0 ? true : false;
            }
            if(!bRemoveAds && !bSubscriptionBuyed)
            {
                // Sets up ads marked for children and preloads an interstitial, so that ShowAd has
                // one ready later.
                admob.Admob.Instance().initAdmob(admobUIDAndroid, admobUIDAndroid); 
                admob.Admob.Instance().setForChildren(true);
                admob.Admob.Instance().loadInterstitial();
            }
            pageNo = PlayerPrefs.GetInt("PageNo", 1);
            PlayerPrefs.Save();


            Application.targetFrameRate = 60;
        }
        else if (instance != this)
            Destroy(gameObject);

        // Keeping the object across scene loads keeps the Canvas children found in Start valid.
        DontDestroyOnLoad(gameObject);

     
    }

    void Start()
    {
        // Rereads the flags whatever the launch count was; the isSubscriptionBuyed call below
        // refreshes the subscription flag as well.
        bRemoveAds = PlayerPrefs.GetInt("Remove Ads", 0) > 0 ? true : false;

        bContentBuyed = PlayerPrefs.GetInt("Content Buyed", 0) > 0 ? true : false;

        bPage1 = PlayerPrefs.GetInt("Page1", 1) > 0 ? true : false;

        bVibration = PlayerPrefs.GetInt("Vibration", 0) > 0 ? true : false;
       
        // The paths are relative to this object, so it must have Canvas/Top and Canvas/Home
        // children; if Find returns null, reading .gameObject throws.
        topBar = this.gameObject.transform.Find("Canvas/Top").gameObject;
        homeButton = this.gameObject.transform.Find("Canvas/Home").gameObject;
        if(!isSubscriptionBuyed())
        {
        }
    }

    public void ShowAd()
    {
        // The counter starts at 1 when unset and is increased and saved before any check, so every
        // call counts even when no ad shows.
        int adCount = PlayerPrefs.GetInt("ADS_COUNT", 1);
        PlayerPrefs.SetInt("ADS_COUNT",++adCount);
        PlayerPrefs.Save();

        // Only Show Ad after 4 Launches
        int count = PlayerPrefs.GetInt("LAUNCH_COUNT", 1);

        // LAUNCH_COUNT is only read here; ads are considered only once it exceeds 4.
        if (count > 4)
        {
            // Show Ad Every 3 Scene Changes
            if (adCount % 3 == 0)
            {
                if (!bRemoveAds && !bSubscriptionBuyed)
                {
                    if (Admob.Instance().isInterstitialReady())
                    {
                        Admob.Instance().showInterstitial();

                    }

                    // Loads another interstitial after every eligible call, whether one was shown
                    // or not, so a later call can find one ready.
                    Admob.Instance().loadInterstitial();

                }
            }
        }

    }
    /// <summary>
    /// Opens a native message with the new switch state; closing it shows a second message from
    /// OnMessageClose.
    /// </summary>
    private  void OnMuteSwitchChanged(bool newState)
    {
        if (newState)
        {
            MobileNativeMessage msg = new MobileNativeMessage("Mute Switch", "Mute Switch is On");
            msg.OnComplete += OnMessageClose;
        }
        else
        {
            MobileNativeMessage msg = new MobileNativeMessage("Mute Switch", "Mute Switch is Off");
            msg.OnComplete += OnMessageClose;
        }
    }

    void OnMessageClose()
    {
        MobileNativeMessage msg = new MobileNativeMessage("Result", "Message Closed");
    }

    public void SetLevels()
    {

        int sessionCount = PlayerPrefs.GetInt("SessionCount", 0);
        

         // Without a subscription, scenes 8 to 37 and 44 to 73 are marked locked (1) and scenes 2
         // to 7 and 38 to 43 unlocked (0). With a subscription, nothing is written and the
         // existing keys stay as they are.
         if (  !isSubscriptionBuyed())
         {

                for (int i = 2; i <= 73; i++)
                {

                    if (i >= 8 && i <= 37)
                    {
                        string name = string.Format("Scene {0} Locked", i.ToString());
                        PlayerPrefs.SetInt(name, 1);
                        PlayerPrefs.Save();
                    }
                    else if (i >= 44 && i <= 73)
                    {
                        string name = string.Format("Scene {0} Locked", i.ToString());
                        PlayerPrefs.SetInt(name, 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        string name = string.Format("Scene {0} Locked", i.ToString());
                        PlayerPrefs.SetInt(name, 0);
                        PlayerPrefs.Save();
                    }
                }
       }
    }

    public void OpenLevels()
    {
        // Writes 0 to all 72 keys from scene 2 to 73, undoing any lock set by SetLevels.
        for (int i = 2; i <= 73; i++)
        {
            string name = string.Format("Scene {0} Locked", i.ToString());
            PlayerPrefs.SetInt(name, 0);
            PlayerPrefs.Save();


        }
    }

    private void FreshInstall()
    {
        // Stores 0, which isFreshInstall then reads as false.
        PlayerPrefs.SetInt("Fresh Install", 0);
        PlayerPrefs.Save();

    }

    public bool isFreshInstall()
    {
        // The default of 1 means a missing key counts as a fresh install.
        bFreshInstall = PlayerPrefs.GetInt("Fresh Install", 1) > 0 ? true : false;
        return bFreshInstall;
    }
    

    public void SetPage1(bool flag)
    {
        bPage1 = flag;
        if (bPage1)
        {
            PlayerPrefs.SetInt("Page1", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Page1", 0);
        }

        PlayerPrefs.Save();
    }

    public bool isSubscriptionBuyed()
    {
        // GetInt without a default returns 0 for a missing key, so nothing saved reads as not
        // subscribed.
        bSubscriptionBuyed = PlayerPrefs.GetInt("Subscription") > 0 ? true : false;
        return bSubscriptionBuyed;
    }

    public void SubscriptionBuyed(bool flag)
    {
        bSubscriptionBuyed = flag;
        if (bSubscriptionBuyed)
        {
            PlayerPrefs.SetInt("Subscription", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Subscription", 0);
        }

        PlayerPrefs.Save();
    }

    public bool isParentMode()
    {
        bParentMode = PlayerPrefs.GetInt("ParentMode") > 0 ? true : false;
        
        return bParentMode;
    }

    public void SetParentMode(bool flag)
    {
        bParentMode = flag;
        if (bParentMode)
        {
            PlayerPrefs.SetInt("ParentMode", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ParentMode", 0);
        }

        PlayerPrefs.Save();
    }

    public void SetPageNo(int page)
    {
        PlayerPrefs.SetInt("PageNo", page);
        PlayerPrefs.Save();
    }

    public int GetPageNo()
    {
        // Returns 0 if the page was never saved, whereas Awake falls back to 1.
        return PlayerPrefs.GetInt("PageNo");
    }

    public void ToggleVibration()
    {

        // Flips the cached field, last set by Start or isVibration, and persists the result.
        bVibration = !bVibration;

        if (bVibration)
        {
            PlayerPrefs.SetInt("Vibration", 1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("Vibration", 0);
            PlayerPrefs.Save();
        }
    }

    public bool isVibration()
    {
        bVibration = PlayerPrefs.GetInt("Vibration") > 0 ? true : false;

        return bVibration;
    }

    public bool isPage1()
    {
        bPage1 = PlayerPrefs.GetInt("Page1") > 0 ? true : false;
        Debug.Log(bPage1);

        return bPage1;
    }

    public void RemoveAdsBuyed(bool flag)
    {
        bRemoveAds = flag;

        if (bRemoveAds)
        {
            PlayerPrefs.SetInt("Remove Ads", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Remove Ads", 0);
        }

        PlayerPrefs.Save();
    }

    public void BuyedPage2(bool flag)
    {
        bContentBuyed = flag;

        if (bContentBuyed)
        {
            PlayerPrefs.SetInt("Content Buyed", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Content Buyed", 0);
        }

        PlayerPrefs.Save();
    }

    public bool isRemoveAdsBuyed()
    {
        bRemoveAds = PlayerPrefs.GetInt("Remove Ads", 0) > 0 ? true : false;

        return bRemoveAds;
    }

    public bool isContentBuyed()
    {
        bContentBuyed = PlayerPrefs.GetInt("Content Buyed", 0) > 0? true : false;

        return bContentBuyed;
    }

    public void SaveIndexOfScene(int index)
    {
        currentSceneIndex = index;

    }

    public bool CheckParentMode()
    {
       

        // isParentMode only runs when the subscription check passes. Otherwise the returned
        // bParentMode is whatever was cached last. When both checks pass, the home press logic
        // also runs.
        if (isSubscriptionBuyed() && isParentMode())
        {
            ButtonPressedDown();
            
            return bParentMode;
            
        }
        else
        {
          return bParentMode;
        }
    }

    public void SetHomeButton(Vector2 position, RectTransform rect)
    {
        homeButton = this.gameObject.transform.Find("Canvas/Home").gameObject;
        // Anchors and pivot are copied before the position because anchoredPosition is measured
        // relative to them.
        homeButton.GetComponent<RectTransform>().anchorMax = rect.anchorMax;
        homeButton.GetComponent<RectTransform>().anchorMin = rect.anchorMin;
        homeButton.GetComponent<RectTransform>().pivot = rect.pivot;
        homeButton.GetComponent<RectTransform>().anchoredPosition = position;
        homeButton.SetActive(true);
    }

    public void HideHomeButton()
    {
        homeButton.SetActive(false);
    }

    public void ShowHomeButton()
    {
        homeButton.SetActive(true);
    }

    public void ButtonPressedDown()
    {

        // ShowAd, the event and SoundManager's StopAllSounds run on every press, before a path is
        // chosen.
        ShowAd();
        if (ParentModeCallback != null) ParentModeCallback();
        SoundManager.instance.StopAllSounds();
        // Start Counting If Subscription is Buyed
        if (isSubscriptionBuyed() && isParentMode())
        {
            // Stopping old coroutines keeps a single StartCount running. Cancelling pending
            // invokes lets a new press restart the 3-second HideTopBar delay.
            StopAllCoroutines();

            topBar.SetActive(true);
            StartCoroutine(StartCount());


            // Lets Update end the hold on its own once count reaches 3.
            bPressed = true;

            CancelInvoke();
            // Invoked by name, so renaming HideTopBar stops the top bar from hiding itself.
            Invoke("HideTopBar", 3.0f);
        }
        else
        {
            
            // The HOME_BUTTON flag is saved before MainMenu loads.
            PlayerPrefs.SetInt("HOME_BUTTON", 1);
            PlayerPrefs.Save();  
            SoundManager.instance.PlayButtonClickSound();
            SceneManager.LoadScene("MainMenu");
            
            homeButton.SetActive(false);
        }
    }

    private void CheckToShowAds()
    {
    }

    public void ButtonUp()
    {
        bPressed = false;

        // The release itself decides nothing; StopCount chooses from the count reached so far.
        StopCount();
    }

    IEnumerator StartCount()
    {
        // Starts at 0 and rises by 1 after each second until StopCount stops the coroutine.
        count = 0;
        while (count > -1)
        {
            Debug.Log(count);
            yield return new WaitForSeconds(1);
            ++count;
        }
    }

    private void StopCount()
    {
        Debug.Log("Counting Stopped");

        // Example: a release after 3.5 seconds gives count 3 and loads MainMenu; a release after
        // 1.5 seconds gives 1 and only hides the top bar.
        if (count >= 3)
        {
            // Open Home Page  
            PlayerPrefs.SetInt("HOME_BUTTON", 1);
            PlayerPrefs.Save();  
            SoundManager.instance.StopAllSounds();
            SoundManager.instance.PlayButtonClickSound();
            SceneManager.LoadScene("MainMenu");

            homeButton.SetActive(false);
        }
        else
        {
            topBar.SetActive(false);
        }
        // Resetting here means a ButtonUp after Update has already ended the hold finds count 0
        // and only hides the top bar.
        bPressed = false;
        count = 0;

        StopAllCoroutines();
    }

    bool IsPointerOverUIObject()
    {
        // True when any raycaster under the current EventSystem hits something at the mouse
        // position.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    private void HideTopBar()
    {
        topBar.SetActive(false);
    }

    void Update()
    {
        if (IsPointerOverUIObject())
        {
        }
        // Ends a held press as soon as it reaches 3 seconds, without waiting for the release.
        if (bPressed && count>=3)
        {
            StopCount();
        }
    }
}
