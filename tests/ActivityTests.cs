/*
 * Drives the activity scripts through the test host frame by frame and checks what they leave
 * behind: the applause screen, rising and scaling bubbles, the aquarium's fish, the mole game's
 * counters, the scratch-off picture and three texture flood fills. Each test builds its objects in
 * code with the SceneTest helpers and wires the script's fields by hand. It then advances time
 * with Host.Frame or Host.RunSeconds and feeds pointer input through the Input stub. Time moves in
 * fixed 0.02 s frames, so a wait such as 1.05 s lands two or three frames past a one-second mark
 * rather than exactly on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Applause, bubbles, aquarium, moles, scratch colouring, flood fill.
public class ActivityTests : SceneTest
{
    [Fact]
    public void ApplauseShowsImageVoiceStarsAndFiveCrackersAndLeavesOnATapAfterThreeSeconds()
    {
        // The panel starts inactive, so the first assertion shows that Applause itself switches it
        // on.
        GameObject panel = UI("ApplausePanel", null, 400, 300);
        panel.SetActive(false);
        GameObject star = Prefab("Stars", typeof(starFxController));
        GameObject holder = new GameObject("Applause");
        holder.AddComponent<AudioSource>();
        Applause applause = holder.AddComponent<Applause>();
        applause.applausePanel = panel;
        applause.applause = ImageOn("Congrats", panel).gameObject;
        applause.applauseSprite = Sprites(3);
        applause.audioCongrats = Clips(2);
        applause.crackerSound = Clips(2);
        applause.particleList = new List<GameObject> { Prefab("Cracker") };
        applause.bgFxPrefabs = new[] { Prefab("Background") };
        // One star prefab fills all five arrays, so whichever array the script draws from, the
        // instance is named Stars(Clone).
        applause.starFx01Prefabs = applause.starFx02Prefabs = applause.starFx03Prefabs = applause.starFx04Prefabs = applause.starFx05Prefabs = new[] { star };
        // A single frame is enough for the panel, picture, voice and star effect to be in place.
        Host.Frame();

        Assert.True(panel.activeSelf);
        Assert.Contains(applause.applause.GetComponent<Image>().sprite, applause.applauseSprite);
        Assert.True(holder.GetComponent<AudioSource>().isPlaying);
        // starFxController's Awake stores the newest instance in its static field, so this reads
        // the star just created; ea 3 is the star count it was given.
        Assert.Equal("Stars(Clone)", starFxController.myStarFxController.name);
        Assert.Equal(3, starFxController.myStarFxController.ea);

        // Holding the pointer for a second, about 1 s in, must not end the applause; the holder
        // still existing shows that the early tap is ignored.
        Input.SetMouseButton(true, Vector3.zero);
        Host.RunSeconds(1f);
        Input.SetMouseButton(false, Vector3.zero);
        Assert.True(holder);

        // About 3.5 s have now passed in total: one frame, then 1 s, then 2.5 s.
        Host.RunSeconds(2.5f);
        Assert.Equal(5, Count("Cracker(Clone)"));
        // With a 400 x 300 panel and the default centre pivot, rect spans -200 to 200 by -150 to
        // 150, so each cracker's local position must fall inside that box.
        foreach (Transform child in panel.GetComponentsInChildren<Transform>())
            if (child.name == "Cracker(Clone)")
                Assert.True(panel.GetComponent<RectTransform>().rect.Contains(child.localPosition));
        // The press counts as down only in the frame after SetMouseButton, and the scene load it
        // starts takes effect at a frame's end, so two frames pass before the holder is gone and
        // the active scene is MainMenu.
        Input.SetMouseButton(true, Vector3.zero);
        Host.Frame();
        Host.Frame();
        Assert.False(holder);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void BubbleRisesAndGoesPastEightHundredFifty()
    {
        GameObject bubble = new GameObject("Bubble");
        // With the animator off, any movement comes from the Bubble script.
        bubble.AddComponent<Animator>().enabled = false;
        bubble.AddComponent<Bubble>();
        // Starting one unit below 850, the bubble rises more than 0.4 in half a second and is gone
        // by 1.5 s in total, once past 850.
        bubble.transform.localPosition = new Vector3(0, 849, 0);
        Host.RunSeconds(0.5f);
        Assert.True(bubble.transform.localPosition.y > 849.4f);
        Host.RunSeconds(1f);
        Assert.False(bubble);
    }

    [Fact]
    public void RandomScalingStopsTheBubbleAndPopsItOnceAfterTheFirstDelay()
    {
        GameObject bubble = new GameObject("Bubble");
        Animator animator = bubble.AddComponent<Animator>();
        animator.enabled = false;
        Bubble script = bubble.AddComponent<Bubble>();
        Host.Frame();
        float y = bubble.transform.localPosition.y;
        // Two calls with different first arguments; after 0.5 s the bubble has stopped rising and
        // has grown, and by 1.1 s the animator is on again.
        script.RandomScaling(0, 1f, 2f);
        script.RandomScaling(1, 0.1f, 3f);
        Host.RunSeconds(0.5f);
        Assert.False(animator.enabled);
        Assert.Equal(y, bubble.transform.localPosition.y);
        // A scale above 1 shows the bubble has grown; the upper bound is 2.
        Assert.InRange(bubble.transform.localScale.x, 1.001f, 2f);
        Host.RunSeconds(0.6f);
        Assert.True(animator.enabled);

        // The AudioSource is found on the bubble although the test added none.
        script.PlaySound(FirstScene.BlankClip("pop"));
        Assert.True(bubble.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void BubbleIsSilentWithEffectsOff()
    {
        Bubble script = new GameObject("Bubble").AddComponent<Bubble>();
        Host.Frame();
        // Flipping the effects setting off before PlaySound must leave the source silent.
        Sound.ToggleSFX();
        script.PlaySound(FirstScene.BlankClip("pop"));
        Assert.False(script.GetComponent<AudioSource>().isPlaying);
    }

    static GameObject FishPrefab(int directionX)
    {
        // Image, CanvasRenderer and EventTrigger let the tests read the fish's alpha and click it;
        // z 5 on the prefab lets them see the manager set z to 3 on each spawned fish.
        GameObject fish = Prefab("Fish", typeof(Image), typeof(CanvasRenderer), typeof(Animator), typeof(EventTrigger), typeof(Fish));
        fish.GetComponent<Fish>().directionX = directionX;
        // A speed of 2000 carries both fish across the 800-wide aquarium within the test's 2.1 s.
        fish.GetComponent<Fish>().speed = 2000;
        fish.transform.localPosition = new Vector3(0, 0, 5);
        return fish;
    }

    [Fact]
    public void FishSwimAcrossAndLeaveAndNewOnesCome()
    {
        AquariumManager aquarium = UI("Aquarium", null, 800, 600).AddComponent<AquariumManager>();
        aquarium.myRect = aquarium.GetComponent<RectTransform>();
        aquarium.fishPrefabs = new List<GameObject> { FishPrefab(-1), FishPrefab(1) };
        // Two frames let the manager spawn one fish from each prefab.
        Host.Frame();
        Host.Frame();

        Fish[] fishes = aquarium.GetComponentsInChildren<Fish>();
        Assert.Equal(2, fishes.Length);
        // Leftward fish start off the right side and rightward ones off the left; y stays within
        // the aquarium's 600 height, and the spawned z is 3 where the prefab's is 5.
        Assert.InRange(fishes[0].transform.localPosition.x, 850, 1600);
        Assert.InRange(fishes[1].transform.localPosition.x, -2400, -800);
        Assert.InRange(fishes[0].transform.localPosition.y, -240, 255);
        Assert.Equal(3, fishes[1].transform.localPosition.z);

        // After 0.1 s the leftward fish has come in past x 800; after 2.1 s both are destroyed,
        // and one more frame brings two new ones at z 3.
        Host.RunSeconds(0.1f);
        Assert.True(fishes[0].transform.localPosition.x < 800);
        Host.RunSeconds(2f);
        Assert.False(fishes[0]);
        Assert.False(fishes[1]);
        Host.Frame();
        Assert.Equal(2, aquarium.GetComponentsInChildren<Fish>().Length);
        Assert.All(aquarium.GetComponentsInChildren<Fish>(), fish => Assert.Equal(3, fish.transform.localPosition.z));
    }

    [Fact]
    public void ATapOnAFishChangesItsState()
    {
        AquariumManager aquarium = UI("Aquarium", null, 800, 600).AddComponent<AquariumManager>();
        aquarium.myRect = aquarium.GetComponent<RectTransform>();
        aquarium.fishPrefabs = new List<GameObject> { FishPrefab(-1) };
        Host.RunSeconds(0.1f);
        Fish fish = aquarium.GetComponentsInChildren<Fish>()[0];

        // Seeding fixes the random draw made on a click: with seed 3 the fish turns round, seen as
        // directionX 1 and a mirrored x scale of -1, and with seed 0 it fades out.
        Random.InitState(3);
        // The click goes straight to the EventTrigger, with no raycast involved.
        fish.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData(EventSystem.current));
        Host.Frame();
        Assert.Equal(1, fish.directionX);
        Assert.Equal(-1, fish.transform.localScale.x);

        Random.InitState(0);
        fish.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData(EventSystem.current));
        Host.Frame();
        Assert.Equal(0, fish.GetComponent<CanvasRenderer>().GetAlpha());
        // The faded fish, at alpha 0, is destroyed within 2.3 s.
        Host.RunSeconds(2.3f);
        Assert.False(fish);
    }

    [Fact]
    public void MolesComeOutAndAHitOrAMissIsCountedAndTheHoleFreedForTheNext()
    {
        // With a single hole, each new mole has to wait for the previous one to leave it.
        GameObject mole = Prefab("Mole", typeof(Animator), typeof(AudioSource), typeof(Mole));
        WhackAMole game = new GameObject("WhackAMole").AddComponent<WhackAMole>();
        Transform hole = UI("Hole").transform;
        game.holes = new List<Transform> { hole };
        game.molePrefab = mole;
        game.spawnTime = 1f;

        Host.RunSeconds(1.05f);
        Mole first = hole.GetComponentsInChildren<Mole>()[0];
        Assert.Equal("MoleAnim", first.GetComponent<Animator>().state);
        // DisableAnimation comes before the hit here; AMoleHitBeforeItIsOutIsNotCounted hits
        // without it and counts nothing.
        first.DisableAnimation();
        first.MoleHit();
        Assert.Equal(1, game.hitCounter);
        // Three seconds later the hit mole is gone, and no miss was counted for it.
        Host.RunSeconds(3f);
        Assert.False(first);
        Assert.Equal(0, game.missCounter);

        // The next mole fills the freed hole; left unhit for 1.05 s, it goes back in, shown by
        // state MoleIn, and adds one miss.
        Mole second = hole.GetComponentsInChildren<Mole>()[0];
        second.DisableAnimation();
        Host.RunSeconds(1.05f);
        Assert.Equal("MoleIn", second.GetComponent<Animator>().state);
        Assert.Equal(1, game.missCounter);
        // Once the missed mole is destroyed, exactly one mole, the next one, is in the hole.
        Host.RunSeconds(1.5f);
        Assert.False(second);
        Assert.Single(hole.GetComponentsInChildren<Mole>());
    }

    [Fact]
    public void AMoleHitBeforeItIsOutIsNotCounted()
    {
        GameObject mole = Prefab("Mole", typeof(Animator), typeof(AudioSource), typeof(Mole));
        WhackAMole game = new GameObject("WhackAMole").AddComponent<WhackAMole>();
        game.holes = new List<Transform> { UI("Hole").transform };
        game.molePrefab = mole;
        game.spawnTime = 1f;
        Host.RunSeconds(1.05f);
        // Hit without DisableAnimation, while the mole is still coming out.
        game.holes[0].GetComponentsInChildren<Mole>()[0].MoleHit();
        Assert.Equal(0, game.hitCounter);
    }

    ScratchColoring BuildScratch()
    {
        // A 100 x 80 canvas centred at (50, 40) covers screen x 0 to 100 and y 0 to 80; the stub's
        // ScreenPointToLocalPointInRectangle subtracts (50, 40), so a pointer at screen (x, y)
        // lines up with texture pixel (x, y).
        GameObject canvas = UI("Canvas", null, 100, 80);
        canvas.transform.localPosition = new Vector3(50, 40, 0);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        Image bg = ImageOn("Bg", canvas);
        // Only the foreground is left as a raycast target.
        bg.raycastTarget = false;
        bg.sprite = Blank(100, 80);
        Image top = ImageOn("Foreground", canvas);
        top.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 80);
        top.sprite = Blank(50, 40);
        top.sprite = Sprite.Create(top.sprite.texture, new Rect(0, 0, 90, 80), new Vector2(0.5f, 0.5f));
        ScratchColoring scratch = canvas.AddComponent<ScratchColoring>();
        scratch.canvas = canvas;
        scratch.bg = bg.gameObject;
        scratch.Foreground = top.gameObject;
        // A 10 x 10 brush; the tests check pixels 3 off on each axis, about 4.2 away, which is
        // inside half the brush width.
        scratch.brushWidth = scratch.brushHeight = 10;
        scratch.sounds = Clips(1);
        scratch.bgSprite = Sprites(6);
        scratch.foregroundSprite = Sprites(6);
        Host.Frame();
        return scratch;
    }

    [Fact]
    public void PressingOverThePictureClearsPixelsUnderThePointer()
    {
        ScratchColoring scratch = BuildScratch();
        Texture2D texture = scratch.Foreground.GetComponent<Image>().sprite.texture;
        // After setup the foreground texture is 100 x 80, the canvas size, not the 90 x 80 sprite
        // rect nor the 50 x 40 blank it was cut from.
        Assert.Equal(100, texture.width);
        Assert.Equal(80, texture.height);

        // The sprite is 90 wide on a 100 wide canvas; the circle is still centred under the pointer.
        Input.SetMouseButton(true, new Vector3(60, 40, 0));
        Host.Frame();
        Input.SetMouseButton(false, Vector3.zero);
        // The pointer at (60, 40) maps to pixel (60, 40); (57, 37) and (63, 43) lie diagonally
        // around it, while (20, 20) is far off and stays white.
        Assert.Equal(Color.clear, texture.GetPixel(57, 37));
        Assert.Equal(Color.clear, texture.GetPixel(63, 43));
        Assert.Equal(new Color(1, 1, 1, 1), texture.GetPixel(20, 20));
        Assert.True(scratch.GetComponent<AudioSource>().isPlaying);
        // Only the foreground's texture is erased; the background's stays white at the same pixel.
        Assert.Equal(new Color(1, 1, 1, 1), scratch.bg.GetComponent<Image>().sprite.texture.GetPixel(57, 37));
    }

    [Fact]
    public void PressingOrDraggingAtTheRightEdgeErasesUpToIt()
    {
        ScratchColoring scratch = BuildScratch();
        Texture2D texture = scratch.Foreground.GetComponent<Image>().sprite.texture;
        // The brush would pass the right edge, so the circle narrows to reach the edge.
        Input.SetMouseButton(true, new Vector3(93, 40, 0));
        Host.Frame();
        Input.SetMouseButton(false, Vector3.zero);
        // Pixel 96 is 3 past the pointer and 3 short of the last column, 99.
        Assert.Equal(Color.clear, texture.GetPixel(96, 40));

        // A Moved touch counts as a drag, and the erase lands at mousePosition: pixel (96, 10)
        // clears although the touch's own position is (0, 0).
        Input.mousePosition = new Vector3(93, 10, 0);
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved } };
        Host.Frame();
        Input.touches = new Touch[0];
        Assert.Equal(Color.clear, texture.GetPixel(96, 10));
    }

    [Fact]
    public void NextAndPreviousWrapThroughSixPicturePairs()
    {
        ScratchColoring scratch = BuildScratch();
        // From the first pair, Prev wraps to index 5, and Next brings it back to 0.
        scratch.PrevButton();
        Assert.Same(scratch.bgSprite[5], scratch.bg.GetComponent<Image>().sprite);
        Assert.Same(scratch.foregroundSprite[5], scratch.Foreground.GetComponent<Image>().sprite);
        // The newly shown foreground sprite gets a 100 x 80 texture, as at start.
        Assert.Equal(100, scratch.foregroundSprite[5].texture.width);
        scratch.NextButton();
        Assert.Same(scratch.foregroundSprite[0], scratch.Foreground.GetComponent<Image>().sprite);
        Assert.Equal(80, scratch.foregroundSprite[0].texture.height);
        // MainMenu starts a scene load that takes effect at the end of the next frame.
        scratch.MainMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Scene);
    }

    // A 5 x 5 white texture with a black column at x = 2 and a grey pixel at (0, 4).
    static Texture2D Walled()
    {
        Texture2D texture = Blank(5, 5).texture;
        for (int y = 0; y < 5; y++) texture.SetPixel(2, y, new Color(0, 0, 0, 1));
        texture.SetPixel(0, 4, Color.gray);
        return texture;
    }

    /// <summary>
    /// Equality here is exact: the stub's Color compares the four channels with no tolerance.
    /// </summary>
    static readonly Color Red = new Color(1, 0, 0, 1), White = new Color(1, 1, 1, 1), Black = new Color(0, 0, 0, 1);

    [Fact]
    public void FloodFillAreaRecoloursOnlyTheSeedColour()
    {
        Texture2D texture = Walled();
        // The fill spreads only over pixels matching the seed's white, so the grey corner and the
        // black column stop it, and column 3 onwards stays white.
        texture.FloodFillArea(0, 0, Red);
        Assert.Equal(Red, texture.GetPixel(1, 3));
        Assert.Equal(Color.gray, texture.GetPixel(0, 4));
        Assert.Equal(Black, texture.GetPixel(2, 0));
        Assert.Equal(White, texture.GetPixel(3, 0));
    }

    [Fact]
    public void FloodFillBorderStopsAtTheBorderWhateverTheColour()
    {
        Texture2D texture = Walled();
        // Everything but the border colour is filled, grey included, but the black column still
        // walls off the right side.
        texture.FloodFillBorder(0, 0, Red, Black);
        Assert.Equal(Red, texture.GetPixel(0, 4));
        Assert.Equal(Black, texture.GetPixel(2, 2));
        Assert.Equal(White, texture.GetPixel(4, 4));
    }

    [Fact]
    public void FloodFillLeavingParticularColorPassesTheBorderRightwards()
    {
        Texture2D texture = Walled();
        // Seeded left of the wall, the fill still reaches (4, 4) on the right, while the black
        // pixels keep their colour.
        texture.FloodFillLeavingParticularColor(0, 0, Red, Black);
        Assert.Equal(Red, texture.GetPixel(4, 4));
        Assert.Equal(Red, texture.GetPixel(0, 4));
        Assert.Equal(Black, texture.GetPixel(2, 2));
    }
}
