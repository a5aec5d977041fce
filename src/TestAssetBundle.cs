/*
 * Checks for a connection by fetching a small remote file, then downloads an asset bundle through
 * Unity's cache. Progress shows on a slider and label, and the prefab inside the bundle is then
 * instantiated. Start passes a callback to checkInternet: a true result starts StartDownload, and
 * a false one shows a warning that returns to the MainMenu scene after two seconds.
 * DownloadAssetBundle starts the same download on demand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestAssetBundle : MonoBehaviour
{
    private float m_CurrentValue = 0;
    public GameObject slider;
    public GameObject text;
    public GameObject WarningMessage;
    bool isInternet = false;
    public GameObject asset;
    /// <summary>
    /// Remote bundle location; the cache pairs it with version, so raising version forces a fresh
    /// download instead of the cached copy.
    /// </summary>
    string url = "http://welrovex.in/projects/AssetBundles/AssetBundle/PianoBundle2.unity3d";

    int version = 1;

    void Start()
    {
        if(Application.platform == RuntimePlatform.Android)
        {

        }

        StartCoroutine(checkInternet((isInternet) =>  // To check for internet connection
        {
            if (isInternet)
            {
                StartCoroutine(StartDownload());  // If true start downloading the assetbundle
            }
            else
            {
                ShowWarningMessage("Check Internet Connection");  // If no internet connection show the message to check the connection
            }
        }));
    }

    public void DownloadAssetBundle()
    {
        StartCoroutine(StartDownload());
    }


    void TestLocalAssetBundle()
    {
    }
    IEnumerator StartDownload()
    {
        {

            Debug.Log("Download started");

            using (WWW w = WWW.LoadFromCacheOrDownload(url, version))
            {

                while (!w.isDone)
                {
                    // progress runs from 0 to 1; for example, 0.457 becomes 45.7 and the label
                    // shows 45 after the int cast.
                    m_CurrentValue = w.progress * 100;
                    slider.GetComponent<Slider>().value = w.progress;
                    int displayvalue = (int)m_CurrentValue;
                    text.GetComponent<Text>().text = "Downloading Assets " + displayvalue;
                    yield return null;
                }
                yield return w;

                if (w.error != null)
                {
                    // An error ends the coroutine with an exception, leaving the slider and label
                    // visible.
                    throw new UnityException("Download had an error:" + w.error);

                }
                else
                {
                    Debug.Log("Download Successful :" + w.assetBundle.name);
                    slider.SetActive(false);
                    text.SetActive(false);
                    AssetBundle assetBundle = w.assetBundle;
                    // Looks up the asset named PianoScene and spawns a copy of it at the origin.
                    GameObject pianoScene = assetBundle.LoadAsset("PianoScene") as GameObject;
                    Instantiate(pianoScene, Vector3.zero, Quaternion.identity);

                    // Passing false releases the bundle but keeps the assets used by the spawned
                    // copy loaded.
                    assetBundle.Unload(false);
                    w.Dispose();
                }

            }
        }
    }

    IEnumerator checkInternet(System.Action<bool> action)
    {

        string url = "http://welrovex.in/projects/AssetBundles/AssetBundle/9.wbm";

        WWW down = new WWW(url);
        yield return down;

        // A finished request with at least one byte counts as online, and zero bytes counts as
        // offline.
        if (down.isDone && down.bytesDownloaded > 0)
        {
            print("done");
            action(true);
        }

        if (down.isDone && down.bytesDownloaded == 0)
        {
            print("no connection");
            action(false);
        }

        down.Dispose();

        yield return isInternet;


    }
    void ShowWarningMessage(string msg)
    {

        WarningMessage.GetComponent<Text>().text = msg;
        WarningMessage.SetActive(true);
        // Invoke finds the method by name, so renaming RemoveWarningMessage would stop the delayed
        // return to the menu.
        Invoke("RemoveWarningMessage", 2f);
    }

    void RemoveWarningMessage()
    {
        WarningMessage.SetActive(false);
        SceneManager.LoadScene("MainMenu");
    }
}
