/*
 * Drives the settings panel: on enable it repaints the music, sound, vibration and parent-mode
 * buttons from the current SoundManager and GameManager state, and each toggle flips that state
 * and then repaints its button. The sprite lists are indexed by state, with 0 for off and 1 for
 * on, while parentModeSprites uses 1 for off and 2 for on. A press-and-hold counter shows the top
 * bar when a button goes down and counts seconds in a coroutine. The count is reset on release, by
 * Update once it passes 3, or by the next press. Navigation buttons play a click and load another
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Settings : MonoBehaviour {

	public GameObject canvas;
	private GameObject backButton;

    //audio
	public List<Sprite> musicSprite;
	public List<Sprite> soundSprite;
	public List<Sprite> vibrationSprite;

	public GameObject music;
	public GameObject sound;
	public GameObject vibration;

    //count 
    int count = 3;
    int sequenceCheckCount;
    GameObject topBar;
    bool bPressed;
    public GameObject PanelSetting;
    public List<Sprite> parentModeSprites;

    void Start () {
 
        Debug.Log("Settings Start Called");
        SoundManager.instance.PlayBGMusic();

        // Found by path under the canvas, so renaming UIPanel or TopBar in the hierarchy makes
        // Find return null and the gameObject access throw.
        topBar= canvas.transform.Find("UIPanel/TopBar").gameObject;
        topBar.SetActive(false);

		// The parent-mode sprite only changes when a subscription exists; otherwise the button
		// keeps the sprite set in the scene. Index 2 means parent mode is on and index 1 means it
		// is off.
		if (GameManager.instance.isSubscriptionBuyed ()) {
            if (GameManager.instance.isParentMode())
            {
                PanelSetting.transform.Find("ParentMode").GetComponent<Image>().sprite = parentModeSprites[2];
            }
            else
            {
                PanelSetting.transform.Find("ParentMode").GetComponent<Image>().sprite = parentModeSprites[1];
            }
        }
    }

    /// <summary>
    /// Runs each time the panel is re-enabled, so the buttons reflect state changed elsewhere since
    /// Start; on first activation Unity calls it before Start.
    /// </summary>
    void OnEnable()
    {
        if (GameManager.instance.isSubscriptionBuyed())
        {
            if (GameManager.instance.isParentMode())
            {
                PanelSetting.transform.Find("ParentMode").GetComponent<Image>().sprite = parentModeSprites[2];
            }
            else
            {
                PanelSetting.transform.Find("ParentMode").GetComponent<Image>().sprite = parentModeSprites[1];
            }
        }

        CheckVibrationButtonState();
        CheckSoundButtonState();
        CheckMusicButtonState();
    }

    public void SubscriptionButton()
    {
        SoundManager.instance.PlayButtonClickSound();
        SceneManager.LoadScene("Subscript");
    }

    public void FacebookButton()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.OpenURL("http://www.Facebook.com/SampleStudio");
    }
    public void YoutubeButton()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.OpenURL("http://www.YouTube.com/c/SampleStudio");
    }

    private void CheckSoundButtonState()
    {
        if (SoundManager.instance.isSoundEnabled())
        {
            // soundSprite needs at least two entries: index 1 for enabled and index 0 for
            // disabled.
            sound.GetComponent<Image>().sprite = soundSprite[1];
        }
        else
        {
            sound.GetComponent<Image>().sprite = soundSprite[0];
        }
    }

    public void ToggleSound()
    {
        SoundManager.instance.ToggleSFX();

        CheckSoundButtonState();
    }

    private void CheckMusicButtonState()
    {
        if (SoundManager.instance.isMusicEnabled())
        {
            music.GetComponent<Image>().sprite = musicSprite[1];
        }
        else
        {
            music.GetComponent<Image>().sprite = musicSprite[0];
        }
    }

    public void ToggleMusic()
    {
        SoundManager.instance.ToggleMusic();
        // PlayBGMusic is called after the toggle, so it sees the new music setting.
        SoundManager.instance.PlayBGMusic();
        CheckMusicButtonState();
    }

	private void CheckVibrationButtonState(){
		if (GameManager.instance.isVibration ()) {
			vibration.GetComponent<Image> ().sprite = vibrationSprite [1];
		} else {
			vibration.GetComponent<Image> ().sprite = vibrationSprite [0];
		}
	}

	public void ToggleVibration(){
		GameManager.instance.ToggleVibration ();
		CheckVibrationButtonState ();
	}

	public void CloseButton(){
        SoundManager.instance.PlayButtonClickSound();
        PanelSetting.SetActive (false);
	}
    public void RestoreButton()
    {
        SoundManager.instance.PlayButtonClickSound();
        IAPManager.instance.RestorePurchases();
    }

    /// <summary>
    /// Without a subscription the button goes to NoAdsButton, which stops music and opens the
    /// Subscript scene instead of changing parent mode.
    /// </summary>
    public void ParentModeButton()
    {
        if (GameManager.instance.isSubscriptionBuyed())
        {
            if (GameManager.instance.isParentMode())
            {
                GameManager.instance.SetParentMode(false);
                PanelSetting.transform.Find("ParentMode").GetComponent<Image>().sprite = parentModeSprites[1];
            }
            else
            {
                GameManager.instance.SetParentMode(true);
                PanelSetting.transform.Find("ParentMode").GetComponent<Image>().sprite = parentModeSprites[2];
            }
        }
        else
        {
            NoAdsButton();
        }
    }
    public void InfoButton()
    {
        MobileNativeMessage msg = new MobileNativeMessage("Parent Mode", "Enables 'Hold To Exit' On Games ");
    }
    public void NoAdsButton()
    {
        SoundManager.instance.StopMusic();
        SoundManager.instance.PlayButtonClickSound();
        SceneManager.LoadScene("Subscript");
        Resources.UnloadUnusedAssets();
    }

    #region countButtons
    /// <summary>
    /// str is not read. Each press stops any earlier counting coroutine, shows the top bar and
    /// restarts the count at 0. CancelInvoke drops a pending HideTopBar, so the bar stays visible
    /// for a full 2 seconds after the latest press.
    /// </summary>
    public void ButtonPressedDown(string str)
	{
        StopAllCoroutines();
        topBar.SetActive(true);
        
		StartCoroutine(StartCount());
		bPressed = true;
		CancelInvoke();
		Invoke ("HideTopBar", 2f);
        
    }
    public void ButtonUp()
	{
        bPressed = false;
		StopCount();
    }
    /// <summary>
    /// Logs count and then adds 1 to it once per second; since count only grows, the loop runs
    /// until StopAllCoroutines ends it. Example: held for 4.5 seconds, count goes 0, 1, 2, 3, 4,
    /// and at 4 Update calls StopCount.
    /// </summary>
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
    void StopCount()
	{
        Debug.Log("Counting Stopped");
        bPressed = false;
        count = 0;
        StopAllCoroutines();
    }
    void HideTopBar(){
		topBar.SetActive (false);

	}
    #endregion

    /// <summary>
    /// Once a hold pushes count to 4, just over 4 seconds, the count is stopped and reset.
    /// StopAllCoroutines does not cancel the HideTopBar invoke, so the bar still hides on its own
    /// timer.
    /// </summary>
    void Update () {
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
