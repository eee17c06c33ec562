/*
 * Drives the animal scene through text commands (screen taps, drags, waits, ARCore status changes
 * and messages to the placer controller) and checks the outcome. Most tests start with PlaceBear,
 * which chooses BEAR and taps a plane. They then inspect the placed object, its Animator and
 * PlayableDirector, the planes' visibility, player state, printed output and the recorded Android
 * bridge calls. NewCalls returns only the calls made since its previous use, so tests call it once
 * to drain older calls before checking what one step adds.
 */
using System;
using System.IO;
using System.Linq;
using GoogleARCore;
using GoogleARCore.Examples.Common;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;

public class AnimalPlacerTests : SceneTest
{
    // Screen points whose taps meet: the stool (within 0.4 m), the floor at about 1.0 m, 1.5 m and 2.5 m,
    // nothing (beyond the floor's end), and the shelf's back.
    const string Near = "tap 100 300", Middle = "tap 540 400", Far = "tap 540 1200", VeryFar = "tap 540 1700";
    const string Nowhere = "tap 540 1900", ShelfBack = "tap 1000 1500";
    /// <summary>
    /// The trailing space matters: the message name and its single argument are appended straight
    /// after it.
    /// </summary>
    const string Send = "AnimalPlacerController ";

    /// <summary>
    /// Sends the animal choice and then the tap as two commands. It returns whatever the scene now
    /// holds as its animal, which is null when the tap met nothing.
    /// </summary>
    GameObject PlaceBear(string tap = Far)
    {
        Run(Send + "ChangeAlphapet BEAR", tap);
        return scene.Animal;
    }

    /// <summary>
    /// True only when every plane's Renderer and DetectedPlaneVisualizer both match shown. With no
    /// planes at all it is vacuously true.
    /// </summary>
    bool PlanesShown(bool shown) => GameObject.FindGameObjectsWithTag("plane")
        .All(p => p.GetComponent<Renderer>().enabled == shown && p.GetComponent<DetectedPlaneVisualizer>().enabled == shown);

    [Fact]
    public void TapOnAPlanePlacesTheChosenAnimalAnchoredAndShowsTheButtons()
    {
        var bear = PlaceBear();

        Assert.Equal("bear", bear.name);
        Assert.Equal(0, bear.transform.position.x, 3);
        Assert.Equal(0, bear.transform.position.y, 3);
        Assert.Equal(1.204, bear.transform.position.z, 3);
        Assert.Equal(180, AnimalScene.Facing(bear.transform), 2);
        // The animal is placed as a child of an ARCore Anchor, so it stays fixed to the tracked
        // world.
        Assert.NotNull(bear.transform.parent.GetComponent<Anchor>());
        Assert.Contains("ui: com.ralnerainc.kidsar.utils.ShowButtons.ShowButtons(\"AnimalPlacerController\")", NewCalls());
    }

    [Fact]
    public void TheAnimalsSizeGrowsWithTheHitDistanceBand()
    {
        // Each call replaces the previous bear, so every scale is read from the newest placement.
        var scales = new[] { Near, Middle, Far, VeryFar }.Select(tap => PlaceBear(tap).transform.localScale.x).ToArray();

        // Each band is 1.75 times the one before: 0.07 × 1.75 = 0.1225, × 1.75 = 0.214375, × 1.75
        // = 0.37515625, which rounds to 0.375156.
        Assert.Equal(new[] { 0.07, 0.1225, 0.214375, 0.375156 }, scales.Select(s => Math.Round(s, 6)).ToArray());
    }

    [Fact]
    public void ATapOffEveryPlaneOnAPlanesBackOrOnTheAnimalPlacesNothing()
    {
        Run(Send + "ChangeAlphapet BEAR", Nowhere);
        Assert.Null(scene.Animal);
        // A hit on the back face of a plane is reported in the log and placed nowhere.
        Assert.Contains("Hit at back of the current DetectedPlane", Run(ShelfBack));
        Assert.Null(scene.Animal);

        var bear = PlaceBear();
        // Drains the calls made by the placement, so the check below sees only what the second tap
        // produced.
        NewCalls();
        // The same Far point now meets the placed bear, so the tap counts as touching the object
        // rather than the plane, and no buttons are shown again.
        Assert.Contains("Touched 3dobject", Run(Far));
        Assert.Same(bear, scene.Animal);
        Assert.DoesNotContain(NewCalls(), c => c.Contains("ShowButtons(\""));
    }

    [Fact]
    public void ANewAnimalReplacesThePlacedOne()
    {
        var bear = PlaceBear();
        Run(Send + "ChangeAlphapet ZEBRA", VeryFar);

        // Unity's overloaded equality reports a destroyed object as null, and this check relies on
        // that.
        Assert.True(bear == null);
        Assert.Equal("zebra", Assert.Single(GameObject.FindGameObjectsWithTag("3dobject")).name);
    }

    [Fact]
    public void ADragTurnsTheAnimalAboutTheVerticalAxisByHalfTheSidewaysMove()
    {
        // A drag with no animal placed must not throw.
        Assert.DoesNotContain("Exception", Run("drag 40 10"));
        var bear = PlaceBear();
        Run("drag 40 10");

        // A sideways move of 40 turns the bear by 20, from 180 to 160, while the vertical move of
        // 10 is ignored, as the up-vector check below confirms.
        Assert.Equal(160, AnimalScene.Facing(bear.transform), 2);
        Assert.Equal(1, (bear.transform.rotation * Vector3.up).y, 4);
    }

    [Fact]
    public void DeleteObjectRemovesTheAnimalAtTheNextFrameOnYesOnly()
    {
        var bear = PlaceBear();
        Run(Send + "DeleteObject No", "wait 0.1");
        Assert.True(bear != null);

        Run(Send + "DeleteObject Yes");
        // Yes only schedules the removal, so the bear survives until a frame has run.
        Assert.True(bear != null);
        Run("wait 0.1");
        Assert.True(bear == null);
    }

    [Fact]
    public void ClearSceneRemovesTheAnimalAndHidesThePlanesOnYesOnly()
    {
        var bear = PlaceBear();
        Run(Send + "ClearScene No");
        Assert.True(bear != null && PlanesShown(true));

        Run(Send + "ClearScene Yes");
        Assert.True(bear == null && PlanesShown(false));
    }

    [Fact]
    public void DisablePlaneHidesThePlanesOnYesAndShowsThemOtherwise()
    {
        Run(Send + "DisablePlane Yes");
        Assert.True(PlanesShown(false));
        Run(Send + "DisablePlane No");
        Assert.True(PlanesShown(true));
    }

    [Fact]
    public void SaveImageWritesTheScreenAsAPngToTheKidsARAlbum()
    {
        var gallery = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("NATIVE_GALLERY_DIR", gallery);
        try
        {
            // NATIVE_GALLERY_DIR is process-wide, so it is cleared in finally, and SceneTest turns
            // off parallel test runs.
            Run(Send + "SaveImage one.png", Send + "SaveImage two.png");
        }
        finally
        {
            Environment.SetEnvironmentVariable("NATIVE_GALLERY_DIR", null);
        }

        foreach (var name in new[] { "one.png", "two.png" })
        {
            var png = File.ReadAllBytes(Path.Combine(gallery, "KidsAR", name));
            // Bytes 1 to 3 of a PNG signature spell PNG. The IHDR width and height follow as
            // big-endian integers at offsets 16 and 20.
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
            Assert.Equal(Screen.width, System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
            Assert.Equal(Screen.height, System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        }
    }

    [Fact]
    public void TheButtonsPlayStopPauseAndResumeTheAnimalsAnimation()
    {
        var bear = PlaceBear();
        var animator = bear.GetComponent<Animator>();
        var director = bear.GetComponent<PlayableDirector>();

        Run(Send + "PlaySpeak audio_bear", Send + "PlayAnimationAndAudio");
        // Starting the animation with its audio leaves the controller's own speaker, which
        // PlaySpeak had started, silent.
        Assert.False(scene.Controller.GetComponent<AudioSource>().isPlaying);
        Assert.Equal((1f, 0f, PlayState.Playing), (animator.speed, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, director.state));

        // While paused the Animator is disabled, so a full second passes without advancing
        // normalizedTime from 0.
        Run(Send + "PauseAnimation", "wait 1");
        Assert.Equal((false, 0f, PlayState.Paused), (animator.enabled, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, director.state));
        Run(Send + "ResumeAnimation");
        Assert.Equal((true, PlayState.Playing), (animator.enabled, director.state));
        Run(Send + "PauseTheAnimation");
        Assert.Equal((false, PlayState.Paused), (animator.enabled, director.state));
        Run(Send + "ResumeTheAnimation");
        Assert.Equal((true, PlayState.Playing), (animator.enabled, director.state));

        Run(Send + "StopAnimation", "wait 0.1");
        // Stopping leaves the clip past its end (normalizedTime above 1), and StartAnimation
        // rewinds it to 0.
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1);
        Run(Send + "StartAnimation");
        Assert.Equal((1f, 0f, PlayState.Playing), (animator.speed, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, director.state));

        Run(Send + "StopAnimationAndAudio", "wait 0.1");
        Assert.Equal(PlayState.Stopped, director.state);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1);
    }

    [Fact]
    public void EachFrameTellsTheBarWhetherTheAnimationIsPlayingUntilTheAnimalIsGone()
    {
        PlaceBear();
        NewCalls();
        Run("wait 0.1");
        // Every frame reports the director's status to the button bar. After 2 s the clip has
        // finished, so the latest report is Stopped.
        Assert.Contains("ui: com.ralnerainc.kidsar.utils.ShowButtons.ResumeAnimation(\"Playing\")", NewCalls());
        Run("wait 2");
        Assert.Equal("ui: com.ralnerainc.kidsar.utils.ShowButtons.ResumeAnimation(\"Stopped\")", NewCalls().Last());

        Run(Send + "DeleteObject Yes", "wait 0.1");
        // Drains the calls from the frame that removed the bear. With no animal, later frames
        // report nothing.
        NewCalls();
        Run("wait 0.1");
        Assert.Empty(NewCalls());
    }

    [Fact]
    public void PlaySpeakPlaysTheNameStoppingOnlyAnUnfinishedAnimation()
    {
        var speaker = scene.Controller.GetComponent<AudioSource>();
        var director = PlaceBear().GetComponent<PlayableDirector>();

        Run(Send + "PlaySpeak audio_bear");
        // Right after placement the animation is unfinished, so PlaySpeak stops the director.
        // After 2.5 s it has finished, and PlaySpeak leaves it Playing.
        Assert.Equal(("audio_bear", true, PlayState.Stopped), (speaker.clip.name, speaker.isPlaying, director.state));
        Run(Send + "StopPlayAudio");
        Assert.False(speaker.isPlaying);

        Run(Send + "PlayAnimationAndAudio", "wait 2.5", Send + "PlaySpeak audio_zebra");
        Assert.Equal(("audio_zebra", true, PlayState.Playing), (speaker.clip.name, speaker.isPlaying, director.state));
    }

    [Fact]
    public void ChangeTheSceneLoadsTheSceneOfEachMenuTitle()
    {
        Run(Send + "ChangeTheScene LEARN ALPHABETS");
        Assert.Equal("AlphapetScene", SceneManager.GetActiveScene().name);
        Run(Send + "ChangeTheScene KNOW ABOUT FRUITS & VEGETABLES");
        Assert.Equal("FruitScene", SceneManager.GetActiveScene().name);
        Run(Send + "ChangeTheScene KNOW ABOUT ANIMALS");
        Assert.Equal("AnimalScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitsOnYesOrTheBackKey()
    {
        Run(Send + "QuiteTheApplication No");
        Assert.False(Application.hasQuit);
        Run(Send + "QuiteTheApplication Yes");
        Assert.True(Application.hasQuit);

        // A fresh scene receives the back key with no dialog involved.
        new AnimalScene().Run("back");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TheScreenNeverSleepsWhileARCoreTracks()
    {
        Run("wait 0.1");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Run("arcore NotTracking");
        // Losing tracking sets the timeout back to 15.
        Assert.Equal(15, Screen.sleepTimeout);
    }

    [Theory]
    [InlineData("ErrorPermissionNotGranted", "Camera permission is needed to run this application.")]
    [InlineData("FatalError", "ARCore encountered a problem connecting.  Please start the app again.")]
    public void AnARCoreErrorShowsItsToastOnceAndQuits(string status, string toast)
    {
        Run("arcore " + status, "wait 0.1");

        // Several frames pass during the wait, yet the toast appears exactly once.
        Assert.Single(NewCalls(), "ui: android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, \"" + toast + "\", 0)");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void ZoomShowsTheZoomToast()
    {
        Run(Send + "ZoomTheObject");

        // Only ui calls are compared: makeText must come first, then show.
        Assert.Equal(new[] { "ui: android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, \"Zoom\", 0)",
            "ui: android.widget.Toast.show()" }, NewCalls().Where(c => c.StartsWith("ui:")));
    }
}
