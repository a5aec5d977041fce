/*
 * Runs a waiting screen: Start attaches its canvas to the main camera, caches the PopUp child and
 * shows a random sprite from images. ShowPopUpMessage hides the Panel, shows the message, and
 * after two seconds returns to the MainMenu scene with a click sound.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaitForDownload : MonoBehaviour
{

    public List<Sprite> images;

    public GameObject canvas;
    private RectTransform myRect;

    public List<GameObject> particles;
    private GameObject popUp;
    void Start()
    {
        canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        canvas.GetComponent<Canvas>().worldCamera = Camera.main;
        myRect = canvas.GetComponent<RectTransform>();
        popUp = canvas.transform.Find("PopUp").gameObject;
        // The upper bound is exclusive, so every sprite can be chosen; the list needs at least one
        // entry.
        int imageNo = Random.Range(0, images.Count);
        canvas.transform.Find("Image").GetComponent<Image>().sprite = images[imageNo];
    }

    public void MainMenu()
    {
        SoundManager.instance.PlayButtonClickSound();
        SceneManager.LoadScene("MainMenu");
    }

    public void ShowPopUpMessage(string msg)
    {
        gameObject.transform.Find("Panel").gameObject.SetActive(false);

        popUp.SetActive(true);
        popUp.transform.Find("Text").GetComponent<Text>().text = msg;
        Invoke("RemovePopUpMessage", 2f);
    }

    private void RemovePopUpMessage()
    {
        popUp.SetActive(false);
        MainMenu();
    }

}
