/*
 * Checks the bundle download screen through a local proxy, plus the waiting screen, the menu's
 * puppy and train, the animation helpers and the particle-effect scripts. The network tests point
 * HttpClient.DefaultProxy at a loopback port. One port is closed so the connection check fails;
 * the other is served by a small hand-written HTTP responder. Frames are pumped with short real
 * sleeps while network work runs on other threads, and simulated seconds drive the timed scene
 * changes and destruction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Bundle download, waiting screen, menu puppy and train, animation helpers, effects.
public class MenuAndEffectTests : SceneTest
{
    /// <summary>
    /// Creates the download component with slider, text and warning objects. The warning starts
    /// hidden, so seeing it shown marks the failure path, and the caller's frames drive the
    /// download.
    /// </summary>
    TestAssetBundle BuildDownload()
    {
        TestAssetBundle download = new GameObject("TestAssetBundle").AddComponent<TestAssetBundle>();
        download.slider = UI("Slider");
        download.slider.AddComponent<Slider>();
        download.text = UI("Text");
        download.text.AddComponent<Text>();
        download.WarningMessage = UI("Warning");
        download.WarningMessage.AddComponent<Text>();
        download.WarningMessage.SetActive(false);
        return download;
    }

    /// <summary>
    /// Pumps frames until the condition holds, giving up after 2000 tries; at 5 ms of sleep each,
    /// that bounds the wait near 10 seconds plus frame time.
    /// </summary>
    static void FramesUntil(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Host.Frame();
            Thread.Sleep(5);
        }
    }

    [Fact]
    public void WithNoConnectionAWarningShowsThenMainMenu()
    {
        // Port 0 makes the system pick a free port, and stopping the listener leaves nothing
        // listening there, so proxied requests are refused.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);

        TestAssetBundle download = BuildDownload();
        FramesUntil(() => download.WarningMessage.activeSelf);
        Assert.Equal("Check Internet Connection", download.WarningMessage.GetComponent<Text>().text);
        // Two seconds after the warning appears, the main menu loads.
        Host.RunSeconds(2.1f);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void WithAConnectionTheBundleIsLoadedAndItsPianoSceneCreated()
    {
        TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        string folder = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(folder, "AssetBundle"))) folder = Path.GetDirectoryName(folder);
        byte[] bundle = File.ReadAllBytes(Path.Combine(folder, "AssetBundle", "PianoBundle2.unity3d"));
        List<string> asked = new List<string>();
        // The connection check, then the bundle, each on its own connection.
        Task server = Task.Run(() =>
        {
            // Serves exactly two connections with one request each, matching the connection check
            // and then the bundle.
            for (int i = 0; i < 2; i++)
            using (TcpClient client = proxy.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                byte[] request = new byte[4096];
                // Only the first read, at most 4096 bytes, is kept, and splitting on CR leaves the
                // request line alone.
                asked.Add(System.Text.Encoding.ASCII.GetString(request, 0, stream.Read(request, 0, 4096)).Split('\r')[0]);
                // A request naming the bundle file gets its bytes; any other request, such as the
                // connection check, gets "ok".
                byte[] body = asked[i].Contains("PianoBundle2.unity3d") ? bundle : System.Text.Encoding.ASCII.GetBytes("ok");
                // Content-Length plus Connection: close lets the client end the body without
                // chunking and open a new connection for the next request.
                byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        });
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);

        TestAssetBundle download = BuildDownload();
        FramesUntil(() => Count("PianoScene(Clone)") > 0);
        // The wait is capped at one second so a stuck accept cannot hang the test, and stopping
        // the listener frees the port.
        server.Wait(1000);
        proxy.Stop();

        Assert.Equal(1, Count("PianoScene(Clone)"));
        Assert.StartsWith("GET http://", asked[1]);
        // After the scene is created, the slider, text and warning are all hidden.
        Assert.False(download.slider.activeSelf || download.text.activeSelf || download.WarningMessage.activeSelf);
    }

    [Fact]
    public void WaitingScreenShowsAPictureAndAPopUpThenMainMenu()
    {
        GameObject canvas = UI("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject popUp = UI("PopUp", canvas);
        UI("Text", popUp).AddComponent<Text>();
        popUp.SetActive(false);
        Image image = ImageOn("Image", canvas);
        WaitForDownload waiting = new GameObject("WaitForDownload").AddComponent<WaitForDownload>();
        GameObject panel = UI("Panel", waiting.gameObject);
        waiting.canvas = canvas;
        // Three sprites are offered; the first frame puts one of them on the image, so only
        // membership is checked.
        waiting.images = Sprites(3);
        Host.Frame();
        Assert.Contains(image.sprite, waiting.images);

        // A message hides the Panel child of the waiting object and fills PopUp/Text, and two
        // seconds later the main menu loads.
        waiting.ShowPopUpMessage("Please wait");
        Assert.False(panel.activeSelf);
        Assert.True(popUp.activeSelf);
        Assert.Equal("Please wait", popUp.transform.Find("Text").GetComponent<Text>().text);
        Host.RunSeconds(2.1f);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void PuppyRunsBetweenTheMiddleAndTheSidesAndBarksWhenTapped()
    {
        GameObject canvas = UI("Canvas", null, 800, 600);
        GameObject puppy = UI("Puppy", canvas);
        Animator animator = puppy.AddComponent<Animator>();
        PuppyMainMenu script = puppy.AddComponent<PuppyMainMenu>();
        script.canvas = canvas;
        script.puppySounds = Clips(1);
        Host.Frame();
        // The puppy sits first and runs after just over three seconds. Two seconds later it sits
        // at x -340 with scale x -1, flipped to face the other way.
        Assert.Equal("PuppySitting", animator.state);

        Host.RunSeconds(3.1f);
        Assert.Equal("PuppyRunning", animator.state);
        Host.RunSeconds(2f);
        Assert.Equal(-340, puppy.transform.localPosition.x);
        Assert.Equal("PuppySitting", animator.state);
        Assert.Equal(-1, puppy.transform.localScale.x);

        // A tap starts running at once and plays one bark as a one-shot object, and 2.1 seconds
        // later the puppy is back at x 0.
        script.PuppyClicked();
        Assert.Equal("PuppyRunning", animator.state);
        Assert.Equal(1, Count("one shot audio"));
        Host.RunSeconds(2.1f);
        Assert.Equal(0, puppy.transform.localPosition.x);
    }

    [Fact]
    public void TrainCrossesAndStartsAgainAndSoundsOnlyWithEffectsOn()
    {
        GameObject train = UI("Train");
        train.AddComponent<AudioSource>().clip = FirstScene.BlankClip("train");
        MenuTrain script = train.AddComponent<MenuTrain>();
        // The train starts 146 units past the screen width. After one second it is about 2 units
        // further right, and after 1.1 more it is back between +146 and +147, so the crossing has
        // started over.
        train.transform.localPosition = new Vector3(Screen.width + 146, 0, 0);
        Host.RunSeconds(1f);
        Assert.InRange(train.transform.localPosition.x, Screen.width + 147.9f, Screen.width + 148.1f);
        Host.RunSeconds(1.1f);
        Assert.InRange(train.transform.localPosition.x, Screen.width + 146, Screen.width + 147);

        // Clicking plays the train's own AudioSource only while effects are on. The source is
        // stopped before the toggle, so the second check is meaningful.
        script.Clicked();
        Assert.True(train.GetComponent<AudioSource>().isPlaying);
        train.GetComponent<AudioSource>().Stop();
        Sound.ToggleSFX();
        script.Clicked();
        Assert.False(train.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AnimationHelpersDisableStopResetAndDestroy()
    {
        GameObject baby = new GameObject("Baby");
        Animator animator = baby.AddComponent<Animator>();
        Image image = baby.AddComponent<Image>();
        EnableDisable helper = baby.AddComponent<EnableDisable>();
        // firstImage is the sprite that ResetBabyAnimation puts back on the Image.
        helper.firstImage = Blank(2, 2);

        helper.DisableComponent();
        Assert.False(animator.enabled);
        animator.enabled = true;
        // StopAnimation(3) disables the animator only on the third call; the first two calls leave
        // it on.
        helper.StopAnimation(3);
        helper.StopAnimation(3);
        Assert.True(animator.enabled);
        helper.StopAnimation(3);
        Assert.False(animator.enabled);

        animator.enabled = true;
        helper.ResetBabyAnimation();
        Assert.False(animator.enabled);
        Assert.Same(helper.firstImage, image.sprite);
        helper.DestroyGameobject();
        Host.Frame();
        // After the frame that destroys it, the object compares false through Unity's object bool
        // conversion.
        Assert.False(baby);
    }

    [Fact]
    public void ParticleObjectIsGoneAfterItsParticlesAndASecond()
    {
        GameObject effect = new GameObject("Effect");
        ParticleSystem particles = effect.AddComponent<ParticleSystem>();
        // With half-second particles, the object still exists at 1.9 seconds and is gone by 2.1.
        particles.duration = particles.startLifetime = 0.5f;
        effect.AddComponent<Particle>();
        Host.RunSeconds(1.9f);
        Assert.True(effect);
        Host.RunSeconds(0.2f);
        Assert.False(effect);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AutoDestructShurikenEndsTheObjectOnceItsParticlesAreDead(bool onlyDeactivate)
    {
        GameObject effect = new GameObject("Effect");
        // The object stays inactive while the component is added, so OnlyDeactivate is set before
        // the component runs on activation.
        effect.SetActive(false);
        ParticleSystem particles = effect.AddComponent<ParticleSystem>();
        particles.duration = particles.startLifetime = 0.5f;
        effect.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
        effect.SetActive(true);
        // The object is still active at 0.9 seconds and has ended by 1.6 seconds.
        Host.RunSeconds(0.9f);
        Assert.True(effect && effect.activeSelf);
        Host.RunSeconds(0.7f);
        // With OnlyDeactivate the object survives but is inactive; otherwise it is destroyed.
        // Either way it is not active.
        Assert.Equal(onlyDeactivate, (bool)effect);
        Assert.False(effect && effect.activeSelf);
    }

    [Fact]
    public void ShurikenThreadFixRestartsTheChildrenOneFrameLate()
    {
        GameObject effect = new GameObject("Effect");
        effect.SetActive(false);
        GameObject child = new GameObject("Sparks");
        child.transform.SetParent(effect.transform, false);
        ParticleSystem particles = child.AddComponent<ParticleSystem>();
        // This component is added while the parent is inactive. Activation alone must not start
        // the child system, but the next frame does.
        effect.AddComponent<CFX_ShurikenThreadFix>();
        effect.SetActive(true);
        Assert.False(particles.isPlaying);
        Host.Frame();
        Assert.True(particles.isPlaying);
    }

    [Fact]
    public void InspectorHelpUnlocks()
    {
        CFX_InspectorHelp help = new GameObject("Help").AddComponent<CFX_InspectorHelp>();
        help.Locked = true;
        // Unlock is non-public, so it is invoked through reflection.
        typeof(CFX_InspectorHelp).GetMethod("Unlock", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(help, null);
        Assert.False(help.Locked);
    }
}
