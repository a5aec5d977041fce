using UnityEngine;

public class Mole : MonoBehaviour {

	private Animator anim;
	public bool bHit;
	public AudioClip gopherLaugh;
	public AudioClip gopherScurry;
	private AudioSource audioSource;
	private WhackAMole moleController;
	private int holeIndex;

	// Use this for initialization
	void Start ()
	{
		bHit = false;
		this.anim = this.gameObject.GetComponent<Animator>();
		this.audioSource = this.gameObject.GetComponent<AudioSource>();
		this.MoleOut();
	}

	public void SetController (WhackAMole controller, int index)
	{
		this.moleController = controller;
		this.holeIndex = index;
	}

	public void MoleHit()
	{
		// Hits count only while the animator is disabled, which DisableAnimation sets; a hit at
		// any other time is ignored.
		if (anim.enabled == false)
		{
			// Cancelling the pending MoleIn from DisableAnimation stops it from firing early, and
			// setting bHit keeps the later MoleIn from counting a miss.
			this.CancelInvoke();
			this.bHit = true;
			PlaySound( gopherScurry, 1f );
			this.anim.enabled = true;
			this.anim.Play ("MoleHit");
			this.Invoke ("MoleIn", 2.0f);
			this.moleController.IncrementHitCounter();
		}
	}


	public void MoleOut()
	{
		this.anim.enabled = true;
		this.anim.Play ("MoleAnim");
	}

	public void MoleIn()
	{
		this.anim.enabled = true;
		this.anim.Play ("MoleIn");
		// The object is destroyed after 0.9 seconds, so the 0.8-second ReleaseHole call still runs
		// before it is gone.
		this.DestroyMole();
		this.Invoke ("ReleaseHole", 0.8f);
		if (bHit == false)
		{
			moleController.IncrementMissCounter();
		}
	}

	private void DestroyMole()
	{
		Destroy (this.gameObject, 0.9f);
	}

	private void ReleaseHole()
	{
		this.moleController.ResetHoleStatus(holeIndex);
	}

	public void DisableAnimation()
	{
		// Freezing the animator opens a one-second window in which MoleHit is accepted; if no hit
		// comes, MoleIn runs and counts a miss.
		this.anim.enabled = false;
		PlaySound( gopherLaugh, 0.3f );
		this.Invoke("MoleIn", 1.0f);
	}

	private void PlaySound( AudioClip clip, float volume )
	{
		if ( SoundManager.instance.isSoundEnabled() )
		{
			// stop any sounds that are playing and play this one instead
			if (this.audioSource.isPlaying)
			{
				this.audioSource.Stop();
			}

			this.audioSource.clip = clip;
			this.audioSource.volume = volume;
			this.audioSource.Play();
		}
	}
}
