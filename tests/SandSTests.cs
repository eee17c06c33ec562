/*
 * Checks that the example scene's content item starts its audio clip on StartAudio only while its
 * animation is running. After the animation is stopped, or after it has run to its end, StartAudio
 * leaves the audio silent.
 */
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

// The content item of the example scene, driven as its buttons drive it.
public class SandSTests : SceneTest
{
    [Fact]
    public void TheContentItemPlaysItsClipOnlyWhileItsAnimationPlays()
    {
        var audio = scene.Content.GetComponent<AudioSource>();
        var animator = scene.Content.GetComponent<Animator>();
        var director = scene.Content.GetComponent<PlayableDirector>();

        Run("Content StartAudio");
        Assert.Equal(("content", true), (audio.clip.name, audio.isPlaying));

        Run("Content PauseAnimation");
        Assert.Equal((false, PlayState.Paused), (animator.enabled, director.state));
        Run("Content ResumeAnimation");
        Assert.Equal((true, PlayState.Playing), (animator.enabled, director.state));

        // The audio is stopped by hand so that the next StartAudio shows its own effect.
        audio.Stop();
        Run("Content StopTheAnimation", "wait 0.1", "Content StartAudio");
        Assert.Equal((false, PlayState.Stopped), (audio.isPlaying, director.state));

        Run("Content StartTheAnimation", "Content StartAudio");
        Assert.Equal((true, 1f, PlayState.Playing), (audio.isPlaying, animator.speed, director.state));

        audio.Stop();
        // After 2.5 s the animation has run out, so StartAudio plays nothing.
        Run("wait 2.5", "Content StartAudio");
        Assert.False(audio.isPlaying);
    }
}
