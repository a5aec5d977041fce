/*
 * Runs the subscription screen: Start finds the pop-up, buy button, top bar and parent gate under
 * the canvas, and swaps the buy sprite for a cancel sprite if a subscription exists. Without a
 * subscription, holding the buy button counts seconds, and StopCount starts the purchase through
 * IAPManager once the count passes 3. With a subscription, pressing the button opens the
 * cancel-subscription URL. BackToSubscription either leaves for the main menu or resets the
 * parent-gate inputs and returns to the pop-up, depending on the stored Show PopUp flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SubscriptionScene : MonoBehaviour {

	GameObject popUp;
    GameObject ParentGate;

    public GameObject canvas;
	//game objects for buttons
	List<GameObject> buttonObject;
	List<int> indexList;

    //game object for storing the text of sequence which is generated while ParentGate appears.
    public GameObject SequenceText;

    //this will enable us to check parent's sequence.
	List<int> checkSequence;

    public GameObject message;
    public GameObject inputField;
    public GameObject PrivacyPanel;
    public Sprite cancelSubscriptionSprite;

    string inputFieldString;


    private int sequenceCheckCount = 0;

    bool bSettingOption;
    bool bPressed;

    GameObject backFromPrivacy;
    GameObject buyButton;
    GameObject topBar;

    int count = 3;
    /// <summary>
    /// Read once in Start; later writes to the Show PopUp key in this class do not update this
    /// field.
    /// </summary>
    int showPopUP;

    string cancelSubscriptionUrl = "https://support.google.com/googleplay/answer/7018481?co=GENIE.Platform%3DAndroid&hl=en";

	void Start () {
        Debug.Log("Subscriptions Start Called");
        SoundManager.instance.PlayBGMusic();
        popUp = canvas.transform.Find("SubscriptionPopUp").gameObject;
        buyButton = canvas.transform.Find("SubscriptionPopUp/Panel/Buy").gameObject;
        if (GameManager.instance.isSubscriptionBuyed())
        {
            buyButton.GetComponent<Image>().sprite = cancelSubscriptionSprite;
            popUp.transform.Find("Panel/IntimationMessage").gameObject.SetActive(false);
        }

        topBar = canvas.transform.Find("SubscriptionPopUp/TopBar").gameObject;
        topBar.SetActive(false);
        ParentGate = canvas.transform.Find("ParentGate").gameObject;
        ParentGate.GetComponent<Image>().raycastTarget = false;
        indexList = new List<int>();
		checkSequence = new List<int>();
        // GetInt without a default returns 0 when the key is missing, so showPopUP is 1 only if
        // the key was stored as 1.
        showPopUP = PlayerPrefs.GetInt("Show PopUp");
	}
    
    public void CloseButton()
    {
        SoundManager.instance.PlayButtonClickSound();
        popUp.SetActive(false);

        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Each press restarts the count at 0 and shows the top bar for 2 seconds, and CancelInvoke
    /// drops an earlier pending HideTopBar.
    /// </summary>
    public void ButtonPressedDown()
    {
        if (!GameManager.instance.isSubscriptionBuyed())
        {
            topBar.SetActive(true);

            StartCoroutine(StartCount());
            bPressed = true;
            CancelInvoke();
            Invoke("HideTopBar", 2f);
        }
        else
        {
            Application.OpenURL(cancelSubscriptionUrl);
        }

    }
    public void ButtonUp()
    {
        if (!GameManager.instance.isSubscriptionBuyed())
        {
            bPressed = false;
            StopCount();
        }
    }
    IEnumerator StartCount()
    {
        count = 0;
        while (count > -1)
        {
            Debug.Log(count);
            yield return new WaitForSeconds(1.0f);
            count++;
        }
    }
    /// <summary>
    /// Reached from Update once count passes 3 while the button is held, or from ButtonUp on
    /// release; only the first case buys. Example: released after 2.5 seconds, count is 2, so there
    /// is no purchase and the count resets. When a purchase is requested and showPopUP is 1, the
    /// Show PopUp key is also cleared.
    /// </summary>
    void StopCount()
    {
        Debug.Log("Counting Stopped");
        if (count > 3)
        {
            if (showPopUP == 1)
            {
                PlayerPrefs.SetInt("Show PopUp", 0);
                PlayerPrefs.Save();
                
            }
            IAPManager.instance.BuySubscription();

            
            count = 0;
            StopCoroutine(StartCount());
        }
        bPressed = false;
        count = 0;
        StopAllCoroutines();
    }
    public void PrivacyPolicy()
    {
        Application.OpenURL("http://samplestudio.example/privacy-policy/");
    }
    public void TermsOfUse()
    {
        Application.OpenURL("http://samplestudio.example/terms/");
    }
    void HideTopBar()
    {
        topBar.SetActive(false);
    }

    public void BuyButton()
    {
        SoundManager.instance.PlayButtonClickSound();
    }

    /// <summary>
    /// With showPopUP at 1, MainMenu loads the main scene and the flag key is then set to 0.
    /// Otherwise the gate's sequence lists, input text and message are cleared, ParentGate is
    /// hidden and the pop-up is shown again.
    /// </summary>
    public void BackToSubscription()
    {
        if (showPopUP == 1)
        {
           
            MainMenu();
            PlayerPrefs.SetInt("Show PopUp", 0);
            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log("Back To Subscriptions");
            SoundManager.instance.PlayButtonClickSound();
           
            sequenceCheckCount = 0;
            indexList.Clear();
            checkSequence.Clear();

            ParentGate.SetActive(false);
            popUp.SetActive(true);
            inputFieldString = string.Empty;

            inputField.GetComponent<InputField>().text = string.Empty;

            message.SetActive(false);
        }
    }

    public void BackFromPrivacyPanel()
    {
        PrivacyPanel.SetActive(false);
    }

    public void ShowPrivacyPolicy()
    {
        PrivacyPanel.SetActive(true);
    }

	public void RestoreButton(){
		SoundManager.instance.PlayButtonClickSound ();
		IAPManager.instance.RestorePurchases ();
	}

    public void NoAdsButton()
    {
        SoundManager.instance.PlayButtonClickSound();
        IAPManager.instance.BuySubscription();

    }
    /// <summary>
    /// Polls every frame, so a held button reaches StopCount, and with it the purchase, as soon as
    /// count hits 4, without waiting for release.
    /// </summary>
    void Update ()
    {
        if (bPressed && count > 3)
        {
            StopCount();
        }
    }

    public void MainMenu()
    {
        SoundManager.instance.StopMusic();
        SoundManager.instance.PlayButtonClickSound();
        SceneManager.LoadScene("MainMenu");
    }
}
