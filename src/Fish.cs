/*
 * Moves a UI fish horizontally across the aquarium area, destroys it once it passes the far edge,
 * and changes its behaviour at random when it is clicked. The manager should call SetController
 * before SetValues or SetPosition, because those methods use the screen sizes it stores. A click
 * picks a random FishState and may play the fish sound. Update then acts on that state: one-shot
 * states do their change and return to DEFAULT, while FADE_IN waits for a scheduled callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class Fish : MonoBehaviour {

    /// <summary>
    /// Expected to be 1 (swim right) or -1 (swim left); Update moves the fish only for these two
    /// values.
    /// </summary>
    public int directionX;
    public int directionY;
    public float speed = 1.0f;
    public float scale = 1.0f;
    public float animationSpeed;
    private float screenWidth;
    private float screenHeight;
    private float width;
    private float height;
    public AudioClip fishSound;

    private Animator animator;
    private AudioSource audioSource;
    /// <summary>
    /// Working copy of the position: it is used to build spawn positions and is refreshed from the
    /// transform every DEFAULT frame.
    /// </summary>
    private Vector3 localPosition;
    private AquariumManager aquaManager;

    private bool bFadeInProgress = false;
    enum FishState
    {
        CHANGE_SPEED = 1,
        CHANGE_DIRECTION = 2,
        CHANGE_SCALE = 3,
        FADE_IN = 4,
        FADE_OUT = 5,
        BLINK = 6,
        STOP = 7,
        DEFAULT = 8
    }
    FishState state;

    private void Start()
    {   
         
        this.gameObject.AddComponent<AudioSource>();
        animator = this.gameObject.GetComponent<Animator>();
        audioSource = this.gameObject.AddComponent<AudioSource>();
        audioSource.clip = fishSound;
        animator.speed = speed;
        state = FishState.DEFAULT;
        // Keeps the starting x and y but moves z 2 units back; SetValues later reuses this z.
        localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z - 2.0f);
        width = this.gameObject.GetComponent<RectTransform>().rect.width;
        height = this.gameObject.GetComponent<RectTransform>().rect.height;
        // Requires an EventTrigger component on the same object, or this call fails.
        AddEventTriggerListener(this.GetComponent<EventTrigger>(), EventTriggerType.PointerClick, FishTouched);
    }

    /// <summary>
    /// Adds a new entry for the event type, so any entries already on the trigger are kept.
    /// </summary>
    public static void AddEventTriggerListener(EventTrigger trigger, EventTriggerType eventType, Action<BaseEventData> callback)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(new UnityAction<BaseEventData>(callback));
        trigger.triggers.Add(entry);

    }

    public void SetController(AquariumManager controller)
    {
        aquaManager = controller;
        screenWidth = controller.myRect.rect.width;
        screenHeight = controller.myRect.rect.height;
    }

    public void SetValues()
    {
        // The top and bottom margins keep the fish inside the rect. For example, with screenHeight
        // 600 and height 40, y falls between -220 and 260.
        localPosition.y = UnityEngine.Random.Range(-screenHeight/2.0f + height*2.0f, screenHeight/2.0f - height*1.5f);
        
        // Right-moving fish spawn off to the left, between -3×screenWidth and -screenWidth. Others
        // spawn to the right, between screenWidth + width and 2×screenWidth.
        if(directionX ==1)
            localPosition.x = UnityEngine.Random.Range(-screenWidth*3.0f, -screenWidth);
        else
            localPosition.x = UnityEngine.Random.Range(screenWidth + width, screenWidth*2.0f);

        this.gameObject.transform.localPosition = localPosition;
        this.gameObject.GetComponent<Animator>().enabled = true;
    }

    public void SetPosition(Vector3 pos)
    {
        this.gameObject.transform.localPosition = pos;
        // Range is 0–7, so 5, 6 or 7 (3 of 8) start visible, and the other 5 of 8 start
        // transparent and fade in.
        int rand = UnityEngine.Random.Range(0, 8);
       if (rand > 4)
            state = FishState.DEFAULT;
        else
        {
            this.gameObject.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
            state = FishState.FADE_IN;
        }
    }

    public void FishTouched(BaseEventData eventData)
    {
        // Casts a random int from 0 up to, but not including, the member count. Update applies the
        // result on the next frame.
        state = (FishState)UnityEngine.Random.Range(0, Enum.GetValues(typeof(FishState)).Length);
        
        if (SoundManager.instance.isSoundEnabled())
        {
            // Skips replay while the clip is still playing, so rapid clicks don't restart it.
            if (audioSource.isPlaying != true)
                audioSource.Play();
        }

    }

	void Update () {
        switch(state)
        { 
            case FishState.DEFAULT:
                localPosition = this.gameObject.transform.localPosition;
                if (directionX == -1)
                {
                    // Despawn limit: with screenWidth 800 and width 50, a left-moving fish is
                    // destroyed once x < -500, and a right-moving fish once x ≥ 500.
                    if (localPosition.x < -screenWidth / 2.0f - width * 2)
                    {
                        GameObject.Destroy(this.gameObject);
                    }
                    else
                        this.gameObject.transform.Translate(new Vector3(speed * directionX * Time.deltaTime, 0));
                }
                else if (directionX == 1)
                {
                    if (localPosition.x < screenWidth / 2.0f + width * 2)
                    {
                        this.gameObject.transform.Translate(new Vector3(speed * directionX * Time.deltaTime, 0));
                    }
                    else
                    {
                        GameObject.Destroy(this.gameObject);
                    }
                }  
                break;

            case FishState.CHANGE_DIRECTION:
                    directionX *= -1;
                    float orginalScaleX = this.gameObject.transform.localScale.x;
                    orginalScaleX *= -1;
                    // Flips facing by negating x scale. y and z are set to 1, replacing any scale
                    // from CHANGE_SCALE.
                    this.gameObject.transform.localScale = new Vector3(orginalScaleX, 1, 1);
                    state = FishState.DEFAULT;
                break;

            case FishState.CHANGE_SPEED:
                    Debug.Log("Change speed");
                    // The increase adds up over clicks, and the animation speed follows the
                    // movement speed.
                    speed += UnityEngine.Random.Range(0.5f, 3.5f);
                    animator.speed = speed;
                    state = FishState.DEFAULT;
                break; 
                
            case FishState.CHANGE_SCALE:
                {
                    Debug.Log("Change scale");
                    float rand = UnityEngine.Random.Range(0.3f, 1.2f);
                    this.gameObject.transform.localScale = new Vector3(rand, rand, rand);
                    state = FishState.DEFAULT;
                }
                break;

            case FishState.FADE_IN:
                // The flag makes the fade start and the callback get scheduled only once. The fish
                // stays still until FadeInComplete returns it to DEFAULT.
                if (bFadeInProgress == false)
                {
                    Debug.Log("Fade in");
                    bFadeInProgress = !bFadeInProgress;
                    this.gameObject.GetComponent<Image>().CrossFadeAlpha(1, 1, false);
                    Invoke("FadeInComplete", 1.2f);
                }
                break;

            case FishState.FADE_OUT:
                Debug.Log("Fade out");
                this.gameObject.GetComponent<Image>().CrossFadeAlpha(0, 2, false);
                Invoke("FadeOutComplete", 2.2f);
                // Returns to DEFAULT at once, so the fish keeps swimming during the 2 s fade until
                // FadeOutComplete destroys it at 2.2 s.
                state = FishState.DEFAULT;
                break;

            case FishState.BLINK:
                Debug.Log("Blink");
                state = FishState.DEFAULT;
                break;
        }
            


    }
    public void FadeOutComplete()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void FadeInComplete()
    {
        // Flips the flag back to false so a later FADE_IN can start again.
        bFadeInProgress = !bFadeInProgress;
        state = FishState.DEFAULT;
    }

    public void StopBlinking()
    {
       
    }


}
