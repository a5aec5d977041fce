using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Applause : MonoBehaviour
{	
	//Gameobject contains all effects
	public GameObject applausePanel;

	//Game object contains effect object - congrats image
	public GameObject applause;

	//Star effect particles - cracker
	public List<GameObject> particleList;

	//Congrats character image
	public List<Sprite> applauseSprite;

	//Sound
	public List<AudioClip> audioCongrats;

	//Star effect particel position
	List<Vector3> particlePosition;

	//Cracker Sound
	public List<AudioClip> crackerSound;
	
	//Star effect particle count
	int particleCount;

	//Source sound
	AudioSource audioSource;

	//Star effect game obect
	GameObject stars;

	//Star effect Game objects
	public GameObject[] starFx01Prefabs;
	public GameObject[] starFx02Prefabs;
	public GameObject[] starFx03Prefabs;
	public GameObject[] starFx04Prefabs;
	public GameObject[] starFx05Prefabs;
	public GameObject[] DesStarFxObjs;
	public GameObject[] bgFxPrefabs;

	//Random star image
	int currentStarImage;
	//Random star effect
	int currentStarFx;

	int currentLevel;
	//random background fx
	int currentBgFx;

	//Check remove applause effect
	bool bRemoveApplause;

	//Background effect
	GameObject bgEffect;

	void Start()
	{
		audioSource = gameObject.GetComponent<AudioSource>();
		currentLevel = 3;
		ShowApplause();
	}

    /// <summary>
    /// Shows the applause effect - Congrats image, Sound
    /// </summary>
	public void ShowApplause()
	{
		// Random.Range with int arguments excludes the upper bound, so this picks any index from 0
		// to Count-1; an empty list makes Range return 0 and the indexer throw.
		int iRandom = Random.Range(0,applauseSprite.Count);
		applause.GetComponent<Image>().sprite = applauseSprite[iRandom];
		applausePanel.SetActive(true);
		int iRandomAudio = Random.Range (0, audioCongrats.Count);
		// The clip is swapped below, so any congratulation still playing is stopped first rather
		// than cut off mid-assignment.
		if (gameObject.GetComponent<AudioSource> ().isPlaying) {
			gameObject.GetComponent<AudioSource> ().Stop ();
		}
		gameObject.GetComponent<AudioSource> ().clip = audioCongrats [iRandomAudio];
		gameObject.GetComponent<AudioSource> ().Play ();
		PlayStarFX();

		// Five cracker positions inside the applause panel, one for each particle.
		Rect panelRect = applausePanel.GetComponent<RectTransform>().rect;
		particlePosition = new List<Vector3>();
		for (int i = 0; i < 5; i++) {
			particlePosition.Add(new Vector3(Random.Range(panelRect.xMin, panelRect.xMax), Random.Range(panelRect.yMin, panelRect.yMax), 0));
		}
		InvokeRepeating("ShowApplauseParticle", 0.5f, 0.5f);

		// Taps are ignored for the first three seconds so the child sees the applause before a tap
		// can leave it.
		Invoke("SetRemoveApplauseFlag",3.0f);

	}

    /// <summary>
    /// Sets the remove applause flag.
    /// </summary>
	private void SetRemoveApplauseFlag()
	{
		bRemoveApplause = true;
	}

    /// <summary>
    /// Shows the applause particle.
    /// </summary>
	private void ShowApplauseParticle()
	{
		int iRandom = Random.Range(0,particleList.Count);
		int iRandomCracker = Random.Range (0, crackerSound.Count);
		// This volume stays on the shared source, so the next congratulation clip also plays at
		// half volume.
		audioSource.volume = 0.5f;
		audioSource.PlayOneShot (crackerSound[iRandomCracker]);
		// particleCount indexes particlePosition, which ShowApplause fills with five entries.
		GameObject gobj = Instantiate(particleList[iRandom], particlePosition[particleCount], Quaternion.identity);
		gobj.transform.localPosition = particlePosition[particleCount];
		gobj.gameObject.transform.SetParent(applausePanel.transform, false);
		// The count is never reset, so each Applause instance spawns at most five particles.
		particleCount++;

		// Stops a repeating InvokeRepeating of this method once the fifth particle is placed.
		if (particleCount >= 5) {
			CancelInvoke("ShowApplauseParticle");
		}

	}

    /// <summary>
    /// Removes the applause.
    /// </summary>
	private void RemoveApplause()
	{
		SceneManager.LoadScene("MainMenu");
		// The applause object is destroyed directly; the next scene load would remove it anyway
		// unless it is kept alive across loads.
		Destroy (gameObject);
	}

    /// <summary>
    /// Detect mouse when remove applause effect
    /// </summary>
	void Update()
	{
		// The flag is only set by the delayed call in ShowApplause, so early taps do nothing.
		if (Input.GetMouseButtonDown(0) && bRemoveApplause) {
			RemoveApplause ();
		}
	}

    /// <summary>
    /// Plays the star effect.
    /// </summary>
	public void PlayStarFX()
	{
		currentBgFx = Random.Range(0, bgFxPrefabs.Length);
		bgEffect = Instantiate(bgFxPrefabs[currentBgFx]);

		// Int Range excludes 5, so this picks one of the five star sets, case 0 to 4.
		currentStarImage = Random.Range(0, 5);

		// One index is used for every starFx array, so each array must be at least as long as
		// starFx01Prefabs.
		currentStarFx = Random.Range(0, starFx01Prefabs.Length);

		switch(currentStarImage)
		{
		case 0:
			stars = Instantiate(starFx01Prefabs[currentStarFx]);
			starFxController.myStarFxController.ea = currentLevel;
			break;
		case 1:
			stars = Instantiate(starFx02Prefabs[currentStarFx]);
			starFxController.myStarFxController.ea = currentLevel;
			break;
		case 2:
			stars = Instantiate(starFx03Prefabs[currentStarFx]);
			starFxController.myStarFxController.ea = currentLevel;
			break;
		case 3:
			stars = Instantiate(starFx04Prefabs[currentStarFx]);
			starFxController.myStarFxController.ea = currentLevel;
			break;
		case 4:
			stars = Instantiate(starFx05Prefabs[currentStarFx]);
			starFxController.myStarFxController.ea = currentLevel;
			break;
		}

	}
}
