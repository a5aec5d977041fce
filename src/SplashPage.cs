/*
 * Runs once on the splash screen: it shows the first loading text and updates the launch, session
 * and rating counters and the first-launch time in PlayerPrefs. It then sets GameManager to page
 * 1, flags the buy pop-up to show, and loads the MainMenu scene after 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SplashPage : MonoBehaviour {
    public GameObject canvas;
    public List<string> loadingString;
   
    int counter;
	void Start ()
    {
        Text str = canvas.transform.Find("Text").GetComponent<Text>();
        // counter keeps its default of 0 here, so loadingString needs at least one entry or this
        // index throws.
        str.text = "Downloading..." + loadingString[counter];
        int launchcount = PlayerPrefs.GetInt("LAUNCH_COUNT", 1);
        PlayerPrefs.SetInt("LAUNCH_COUNT", ++launchcount);
       
        PlayerPrefs.Save();
        
        PlayerPrefs.SetInt("ApplicationLaunchCount", 0);
        PlayerPrefs.Save();
        int appLaunchedCount = PlayerPrefs.GetInt("ApplicationLaunchCount", 0);

        int sessionCount = PlayerPrefs.GetInt("SessionCount", 0);
        PlayerPrefs.SetInt("SessionCount", ++sessionCount);
        PlayerPrefs.Save();
        // The "empty" default marks a missing key, so FirstLaunchTime is written only on the first
        // launch and later launches keep the stored local-time string.
        string date = PlayerPrefs.GetString("FirstLaunchTime", "empty");
        if (date.Equals("empty"))
        {
            PlayerPrefs.SetString("FirstLaunchTime", System.DateTime.Now.ToString());
        }
        PlayerPrefs.Save();
        sessionCount = PlayerPrefs.GetInt("SessionCount", 0);
        Debug.Log("Session Count - " + sessionCount);

        int storeGameLaunchCount = PlayerPrefs.GetInt("RateCount", 0);
        appLaunchedCount++;
        PlayerPrefs.SetInt("ApplicationLaunchCount", appLaunchedCount);
        storeGameLaunchCount++;
        PlayerPrefs.SetInt("RateCount", storeGameLaunchCount);
        GameManager.instance.SetPage1(true);
		GameManager.instance.SetPageNo(1);

        PlayerPrefs.SetInt("ShowBuyPopUp", 1);
        PlayerPrefs.Save();
        // Invoke names the method by string, so renaming LoadMainScene stops the delayed scene
        // load without a compile error.
        Invoke("LoadMainScene",2);
    }

    void LoadMainScene()
    {

        SceneManager.LoadScene("MainMenu");
    }
    private void OnMessageClose()
    {
        MobileNativeMessage msg = new MobileNativeMessage("Result", "Message Closed");    }
}
