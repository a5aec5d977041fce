/*
 * Runs a menu puppy that sits, then every three seconds runs between the canvas centre and an
 * edge. StartRunning calls CheckPosition to pick a destination and starts the Move coroutine. When
 * Move finishes, it calls StopRunning, which sits the puppy, picks the next target and schedules
 * the next run. bRunning stops runs from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PuppyMainMenu : MonoBehaviour {

	public GameObject canvas;

	public List<AudioClip> puppySounds;

	RectTransform myRect;
	RectTransform puppyRect;

	bool bRunning = false;

	Animator anim;

	int directionX = 1;
	Vector3 destinationPos;
	Vector3 currentPos;

	void Start()
	{
		anim = gameObject.GetComponent<Animator> ();
		anim.Play ("PuppySitting");

		myRect = canvas.GetComponent<RectTransform>();
		puppyRect = gameObject.GetComponent<RectTransform> ();

		Invoke ("StartRunning", 3);

	}

	void CheckPosition()
	{
		currentPos = gameObject.transform.localPosition;
		if (currentPos.x > 0) // RIGHT
		{
			// On either side the puppy heads back to the centre, so directionX and the mirrored
			// scale are set to match that move.
			if (directionX == -1) {
				directionX *= -1;
				// MIRROR IMAGE ON X
				gameObject.transform.localScale = new Vector3(directionX, 1, 1);
			}
			destinationPos = new Vector3 (0, currentPos.y, currentPos.z);
		} else if (currentPos.x == 0) { // MIDDLE

			// IF PREVIOUS DESTINATION WAS TO MOVE RIGHT
			if (directionX == 1) {
				// At the centre, directionX still shows the side the puppy came from, so the edges
				// alternate. For example, a canvas 800 wide and a puppy 100 wide give -(400 - 50 -
				// 10) = -340.
				destinationPos = new Vector3 (-((myRect.rect.width / 2) - (puppyRect.rect.width / 2) - 10), currentPos.y, currentPos.z);
			} else { // PREVIOUS DESTINATION WAS TO MOVE LEFT
				destinationPos = new Vector3 ((myRect.rect.width / 2) - (puppyRect.rect.width / 2) - 10, currentPos.y, currentPos.z);
			}
		}
		else if (currentPos.x < 0) // LEFT
		{
			if (directionX == 1) {
				directionX *= -1;
				// MIRROR IMAGE ON X
				gameObject.transform.localScale = new Vector3(directionX, 1, 1);
			}
			destinationPos = new Vector3 (0, currentPos.y, currentPos.z);
		}
	}

	void StartRunning()
	{
		if (bRunning == false) {

			bRunning = !bRunning;
			CheckPosition ();
			anim.Play ("PuppyRunning");
			StartCoroutine (Move (gameObject, destinationPos, 2.0f));
		}
	}

	public IEnumerator Move (GameObject objectToMove, Vector3 end, float seconds) 
	{
		float elapsedTime = 0f;

		Vector3 startingPos = objectToMove.transform.localPosition;

		while (elapsedTime < seconds) 
		{
			objectToMove.transform.localPosition = Vector3.Lerp (startingPos, end, (elapsedTime / seconds));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		// The lerp factor stays below 1, so this snap makes the exact currentPos.x == 0 centre
		// test possible.
		objectToMove.transform.localPosition = end;


		StopRunning ();
	}

	void StopRunning()
	{
		bRunning = !bRunning;
		anim.Play ("PuppySitting");
		CheckPosition ();
		Invoke ("StartRunning", 3);
	}

	public void PuppyClicked()
	{
		if (bRunning == false) {
			// Drops the pending scheduled run so the click starts it immediately.
			CancelInvoke ("StartRunning");
			StartRunning ();

			int randomClip = Random.Range (0, puppySounds.Count);
			SoundManager.instance.PlayOneShotClipAt (puppySounds [randomClip], Vector3.zero, 1.0f);
		}

	}
}
