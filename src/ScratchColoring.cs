/*
 * Lets the player scratch away a foreground image by clearing circular patches of pixels in the
 * sprite texture under the pointer, revealing a background image behind it. Start resizes the
 * foreground texture to the canvas rect and caches the rect size that Update later uses to turn a
 * pointer position into texel coordinates. Update handles a held mouse button and a moving first
 * touch the same way: it raycasts the UI, clears a circle on each hit image's texture, applies the
 * change, and plays a random clip if sound is on and none is playing. PrevButton and NextButton
 * cycle a shared counter through paired background and foreground sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScratchColoring : MonoBehaviour
{

    public Image foreground;
    /// <summary>
    /// Brush size in texels; the width, clamped near the right edge, also sets the circle radius as
    /// half of it.
    /// </summary>
    public int brushWidth;

    public int brushHeight;

    public GameObject canvas;

    public List<AudioClip> sounds;

    public GameObject starEffect;

    public List<Sprite> bgSprite;
    public List<Sprite> foregroundSprite;

    public GameObject bg;
    public GameObject Foreground;

    /// <summary>
    /// Scratch loop state kept as fields; each Update pass sets them before use.
    /// </summary>
    private int x, y, px, nx, py, ny, d;
    private int cx, cy;
    private int r = 0;
    private Color col;

    /// <summary>
    /// Index into bgSprite and foregroundSprite; it starts at 0 and the buttons wrap it between 0
    /// and 5, so both lists need at least six entries.
    /// </summary>
    int counter;

    private RectTransform myRect;
    /// <summary>
    /// Canvas rect size floored to whole units; the foreground texture is resized to this size so
    /// one rect-local unit maps to one texel.
    /// </summary>
    private int rectWidth;
    private int rectHeight;

    private int imageWidth;
    private int imageHeight;

    private int screenWidth;
    private int screenHeight;

    AudioSource audio;

    bool bHomePressed;

    // Use this for initialization
    void  Start () {

        myRect = canvas.GetComponent<RectTransform>();


        // Switching to ScreenSpaceCamera with the main camera matches the camera that Update
        // passes to ScreenPointToLocalPointInRectangle.
        canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        canvas.GetComponent<Canvas>().worldCamera = Camera.main;


        Debug.Log("Rect = " + myRect.rect.width);
        Debug.Log("Rect = " + myRect.rect.height);

        rectWidth = Mathf.FloorToInt(myRect.rect.width);
        rectHeight = Mathf.FloorToInt(myRect.rect.height);

        // Update treats local coordinates shifted by half the rect as texel coordinates, which
        // lines up only if this texture has the rect's width and height.
        TextureScale.Point(Foreground.GetComponent<Image>().sprite.texture, rectWidth, rectHeight);

        imageWidth = Mathf.FloorToInt(Foreground.GetComponent<Image>().sprite.rect.width);
        imageHeight = Mathf.FloorToInt(Foreground.GetComponent<Image>().sprite.rect.height);


        Debug.Log("Image = " + imageWidth);
        Debug.Log("Image = " + imageHeight);


        screenWidth = Screen.width;
        screenHeight = Screen.height;


        Debug.Log("Screen = " + screenWidth);
        Debug.Log("Screen = " + screenHeight);


        // Adds an AudioSource when none exists, so audio is set before Update plays clips.
        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent<AudioSource>();
        }

        audio = gameObject.GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        // Subscribing here and removing in OnDisable keeps GameManager's static event from holding
        // this component once it is disabled or destroyed.
        GameManager.ParentModeCallback += ParentMode;
    }

    void OnDisable()
    {
        GameManager.ParentModeCallback -= ParentMode;
    }

    void ParentMode()
    {
        Debug.Log("Home Button Pressed");
        bHomePressed = true;
    }


    public void PrevButton()
    {
        // Going below 0 wraps to 5; the new foreground texture is rescaled to the rect so scratch
        // coordinates still line up.
        counter--;
        if (counter < 0)
        {
            counter = 5;
        }

        bg.GetComponent<Image>().sprite = bgSprite[counter];
        Foreground.GetComponent<Image>().sprite = foregroundSprite[counter];
        TextureScale.Point(Foreground.GetComponent<Image>().sprite.texture, rectWidth, rectHeight);
    }


    public void NextButton()
    {
        counter++;
        // Going past 5 wraps back to 0.
        if (counter > 5)
        {
            counter = 0;
        }

        bg.GetComponent<Image>().sprite = bgSprite[counter];
        Foreground.GetComponent<Image>().sprite = foregroundSprite[counter];
        TextureScale.Point(Foreground.GetComponent<Image>().sprite.texture, rectWidth, rectHeight);
    }

    // Update is called once per frame
    void Update () {



        // GetMouseButton is true every frame the left button is held, so dragging scratches
        // continuously, not just on the click.
        if (Input.GetMouseButton(0))
        {

            // The raycaster is read from this GameObject, so the script must sit on a canvas
            // object that has one.
            GraphicRaycaster gr = GetComponent<GraphicRaycaster>();
            // Create pointer event data poised at the origin of the screen
            PointerEventData data = new PointerEventData(null);

            Debug.Log("Input Mouse Position = " + Input.mousePosition);

            //Convert the screenposition of the mouse to the position in the 
            //rect image that it clicks
            Vector2 localpos;
            // localpos is relative to the canvas rect's pivot; with a centred pivot it runs from
            // minus to plus half the rect size.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myRect, Input.mousePosition, Camera.main, out localpos);
            Debug.Log("Local Position =" + localpos);


            if (localpos.x < 0)
            {
                localpos.x = localpos.x + (rectWidth / 2);
            }
            else
            {
                // The texture is scaled to the rect, so the right half takes the same shift, e.g.
                // rect 1000 and x = 100 gives 600.
                localpos.x = localpos.x + (rectWidth / 2);
            }


            // Both branches add half the rect height, moving the origin to the bottom edge that
            // Texture2D pixel rows count from, e.g. rect height 800 and y = -300 gives 100.
            if (localpos.y > 0)
            {
                localpos.y = localpos.y + rectHeight / 2 ;
            }
            else
            {
                localpos.y = localpos.y + (rectHeight / 2) ;
            }


            Debug.Log("Local Position = " + localpos);






            // The raycast uses the raw screen position, separate from localpos, so every UI
            // graphic under the pointer is hit and each one's texture gets scratched at the same
            // texel.
            data.position = Input.mousePosition;

            List<RaycastResult> raycastResults = new List<RaycastResult>();

            gr.Raycast(data, raycastResults);

            for (int i = 0; i < raycastResults.Count; i++)
            {

                Debug.Log(raycastResults[i].gameObject.name);

                // Each hit object must carry an Image with a sprite; its texture is edited in
                // place and must be readable for GetPixels and SetPixel.
                var forepixels = raycastResults[i].gameObject.GetComponent<Image>().sprite.texture;




                int xx = Mathf.FloorToInt(localpos.x);
                int yy = Mathf.FloorToInt(localpos.y);


                int ww = brushWidth;
                int hh = brushHeight;

                // Near the right or top edge the block shrinks to what fits, e.g. rectWidth 1000,
                // xx 980 and brushWidth 50 give ww 20, which also shrinks the circle radius.
                if ((xx + brushWidth) < rectWidth && (yy + brushHeight) < rectHeight)
                    {
                    ww = brushWidth;
                    hh = brushHeight;
                }
                else
                {
                    ww = Mathf.Min(brushWidth, rectWidth - xx);
                    hh = Mathf.Min(brushHeight, rectHeight - yy);
                }

                Debug.Log("XX = " + xx + "YY = " + yy + " Width = " + ww + " Height = " + hh);
                // The clamp above keeps this block inside the right and top edges of the texture.
                var pixels = forepixels.GetPixels(xx, yy, ww, hh);

                // Set up variables
                cx = xx;
                cy = yy;
                // For each column x from 0 to r, d is the rounded-up half height sqrt(r*r - x*x),
                // e.g. r 25 and x 7 give 24; mirroring into four quadrants fills a disc about ww
                // wide centred on (cx, cy), reaching r past the block on every side.
                r = ww / 2;

                // Iterate over x axis from 0 to the radius of the circle
                for (x = 0; x <= r; x++)
                {
                    // For each x value, calculate the corresponding y value
                    d = (int)Mathf.Ceil(Mathf.Sqrt(r * r - x * x));

                    // Iterate between the y axis and d
                    for (y = 0; y <= d; y++)
                    {
                        // Calculate the pixel coordinates to set, based on the origin (cx, cy)
                        px = cx + x;
                        nx = cx - x;
                        py = cy + y;
                        ny = cy - y;

                        // Set each of the four quadrants defined at these coordinates to
                        // transparent
                        forepixels.SetPixel(px, py, Color.clear);
                        // On the axes x or y is 0, so two of the four writes land on the same
                        // pixel.
                        forepixels.SetPixel(nx, py, Color.clear);
                        forepixels.SetPixel(px, ny, Color.clear);
                        forepixels.SetPixel(nx, ny, Color.clear);
                    }
                }







                // One Apply after the loop uploads all SetPixel changes at once; false skips
                // mipmap regeneration, and without the call the image would not change on screen.
                forepixels.Apply(false);

                            // Checking isPlaying lets one clip finish instead of restarting every
                            // frame; the integer Random.Range excludes sounds.Count, so the index
                            // stays in range.
                            if (SoundManager.instance.isSoundEnabled() && !audio.isPlaying)
                                {
                                    int rand = Random.Range(0, sounds.Count);

                                    audio.clip = sounds[rand];
                                    audio.Play();
                                }
                }


            }


        // The touch path runs in the same frame as the mouse path and scratches only while the
        // first touch is in the Moved phase, so a still finger clears nothing.
        if (Input.touches.Length > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
               
            }

            if (touch.phase == TouchPhase.Moved)
            {

                GraphicRaycaster gr = GetComponent<GraphicRaycaster>();
                // Create pointer event data poised at the origin of the screen
                PointerEventData data = new PointerEventData(null);

                //Convert the screenposition of the mouse to the position in the 
                //rect image that it clicks
                Vector2 localpos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(myRect, Input.mousePosition, Camera.main, out localpos);
                Debug.Log(localpos);


                if (localpos.x < 0)
                {
                    localpos.x = localpos.x + (rectWidth / 2);
                }
                else
                {
                    localpos.x = localpos.x + (rectWidth / 2);
                }


                if (localpos.y > 0)
                {
                    localpos.y = localpos.y + rectHeight / 2;
                }
                else
                {
                    localpos.y = localpos.y + rectHeight / 2;
                }


                Debug.Log("Local Position = " + localpos);

                data.position = Input.mousePosition;

                List<RaycastResult> raycastResults = new List<RaycastResult>();

                gr.Raycast(data, raycastResults);

                Debug.Log(data.position.x);
                Debug.Log(data.position.y);

                for (int i = 0; i < raycastResults.Count; i++)
                {

                    Debug.Log(raycastResults[i].gameObject.name);

                    var forepixels = raycastResults[i].gameObject.GetComponent<Image>().sprite.texture;




                    int xx = Mathf.FloorToInt(localpos.x);
                    int yy = Mathf.FloorToInt(localpos.y);


                    int ww = brushWidth;
                    int hh = brushHeight;

                    // Same edge clamp as the mouse path, e.g. yy 790 with rectHeight 800 and
                    // brushHeight 50 gives hh 10.
                    if ((xx + brushWidth) < rectWidth && (yy + brushHeight) < rectHeight)
                    {
                        ww = brushWidth;
                        hh = brushHeight;
                    }
                    else
                    {
                        ww = Mathf.Min(brushWidth, rectWidth - xx);
                        hh = Mathf.Min(brushHeight, rectHeight - yy);
                    }

                    var pixels = forepixels.GetPixels(xx, yy, ww, hh);


                    // Set up variables
                    cx = xx;
                    cy = yy;
                    r = ww / 2;
                    col = Color.gray;

                    // Iterate over x axis from 0 to the radius of the circle
                    for (x = 0; x <= r; x++)
                    {
                        // For each x value, calculate the corresponding y value
                        d = (int)Mathf.Ceil(Mathf.Sqrt(r * r - x * x));

                        // Iterate between the y axis and d
                        for (y = 0; y <= d; y++)
                        {
                            // Calculate the pixel coordinates to set, based on the origin (cx, cy)
                            px = cx + x;
                            nx = cx - x;
                            py = cy + y;
                            ny = cy - y;

                            // Set each of the four quadrants defined at these coordinates to
                            // transparent
                            forepixels.SetPixel(px, py, Color.clear);
                            forepixels.SetPixel(nx, py, Color.clear);
                            forepixels.SetPixel(px, ny, Color.clear);
                            forepixels.SetPixel(nx, ny, Color.clear);
                        }
                    }


                    // Uploads this hit's changes once, after all its pixels are cleared.
                    forepixels.Apply(false);


                    if (SoundManager.instance.isSoundEnabled() && !audio.isPlaying)
                    {
                        int rand = Random.Range(0, sounds.Count);

                        audio.clip = sounds[rand];
                        audio.Play();
                    }
                }

            }
        }


    }


    public void MainMenu()
    {

        SoundManager.instance.PlayButtonClickSound();
        SoundManager.instance.StopMusic();
        // Plays the click sound and stops music before leaving; loading by name needs a scene
        // called MainMenu in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
}
