/*
 * Moves a bubble upward at a random speed each frame and destroys it once it rises past a fixed
 * height. A RandomScaling call stops the rise, grows the bubble toward a target size, and enables
 * its Animator after a delay. Sounds play through an AudioSource that Start adds if one is
 * missing, and only when the sound manager allows it and nothing is already playing.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
    private float speed;
    private bool bScale;
    private int indexPop;
    private float popTime;
    private float MaxScale;
    private bool bMovement = true;


    void Start()
    {
        speed = Random.Range(1.0f, 3.0f);
        Debug.Log(speed);
        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent<AudioSource>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(bMovement)
        {
            // The rise is the random speed from Start, 1 to 3 units per second.
            gameObject.transform.Translate(new Vector3(0,speed, 0 ) * Time.deltaTime);

            // The height check runs only while the bubble is moving, so a bubble that has been
            // stopped is never removed here.
            if(gameObject.transform.localPosition.y > 850.0f)
            {
                DestroyBubble();
            }
        }
        else
        {
            if(bScale)
            {
                // Lerp by deltaTime closes a fraction of the remaining gap each frame, so the
                // bubble approaches MaxScale without reaching it exactly; at 60 fps, each frame
                // closes about 1/60 of the gap.
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, new Vector3(MaxScale, MaxScale, MaxScale), Time.deltaTime);
            }
        }
        
    }


    public void RandomScaling(int index, float poptime, float scaling)
    {
        // Once bScale is set, later calls do nothing, so only the first index, delay and size take
        // effect.
        if (!bScale)
        {
            indexPop = index;
            popTime = poptime;
            MaxScale = scaling;
            bScale = true;
            bMovement = false;
            Invoke("BlastAnimation", popTime);
        }
    }

    public void BlastAnimation()
    {
        bMovement = false;
        gameObject.GetComponent<Animator>().enabled = true;
    }



    public void PlaySound(AudioClip sound)
    {
        if (SoundManager.instance.isSoundEnabled() && !gameObject.GetComponent<AudioSource>().isPlaying)
        {
            gameObject.GetComponent<AudioSource>().clip = sound;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    public void DestroyBubble()
    {
        Destroy(gameObject);
    }
}
