using UnityEngine;
using UnityEngine.UI;

public class EnableDisable : MonoBehaviour {

	[Header ("For FeedTheBaby only")]
	public Sprite firstImage;

	/// <summary>
	/// Starts at 1, so StopAnimation(n) lets n calls pass before it disables the Animator.
	/// </summary>
	int animationCount = 1;

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Disables the component.
    /// </summary>
	public void DisableComponent()
	{
		Debug.Log ("Disable Component");
		gameObject.GetComponent<Animator> ().enabled = false;
	}

    /// <summary>
    /// Stops the animation.
    /// </summary>
    /// <param name="count">Count.</param>
	public void StopAnimation(int count)
	{
		// Each call below count adds one; the call that reaches count disables the Animator and
		// resets to 1 for the next cycle.
		if (animationCount < count) {
			animationCount++;
		} else {
			gameObject.GetComponent<Animator> ().enabled = false;
			animationCount = 1;
		}
	}

    /// <summary>
    /// Resets the baby animation.
    /// </summary>
	public void ResetBabyAnimation()
	{
		// The Animator is disabled first so it cannot overwrite the sprite restored next.
		gameObject.GetComponent<Animator> ().enabled = false;
		gameObject.GetComponent<Image> ().sprite = firstImage;
	}

    /// <summary>
    /// Destroies the gameobject
    /// </summary>
	public void DestroyGameobject()
	{
		Destroy (gameObject);
	}

}
