/*
 * Moves a menu train rightward each frame and snaps it back to its starting local position once it
 * passes the right side of the screen; clicking it plays its sound when sound is enabled.
 */
using UnityEngine;

public class MenuTrain : MonoBehaviour {

	float trainWidth;
	float trainHeight;
	Vector3 trainInitPosition;

	void Start ()
	{
		trainWidth = gameObject.GetComponent<RectTransform> ().rect.width;
		trainHeight = gameObject.GetComponent<RectTransform> ().rect.height;

		trainInitPosition = gameObject.transform.localPosition;
	}

	void Update ()
	{
		// The train keeps moving until x passes the screen width plus half the train's width plus
		// a 100-unit margin.
		if (gameObject.transform.localPosition.x < Screen.width + trainWidth/2+100) {
			gameObject.transform.Translate (new Vector3 (2 * Time.deltaTime, 0, 0));
		}
		else
		{
			gameObject.transform.localPosition = trainInitPosition;
		}
	}

    void RepeatSound() {
		if (SoundManager.instance.isSoundEnabled())
		{
			gameObject.GetComponent<AudioSource>().Play();
		}
    }

	public void Clicked() {

		Debug.Log("Train Clicked... Do Something");

		if (SoundManager.instance.isSoundEnabled())
		{
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
}
