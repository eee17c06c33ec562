/*
 * Keeps the Animator, PlayableDirector and AudioSource on one GameObject in step, and plays the
 * clip only while layer 0's current state hasn't finished.
 */
using UnityEngine;
using UnityEngine.Playables;

public class SandS : MonoBehaviour
{
    private Animator animator;

    public AudioClip audioClip;

    private PlayableDirector playableDirector;

    private AudioSource audioSource;

    private int temp;
    // Start is called before the first frame update
    void Start()
    {
       animator = GetComponent<Animator>();
        playableDirector = GetComponent<PlayableDirector>();
        audioSource = GetComponent<AudioSource>();
        // The clip is assigned once here, so changing audioClip later doesn't reach audioSource.
        audioSource.clip = audioClip;

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartAudio()
    {
        // Below 1 means the layer 0 state hasn't reached its end.
        if (AnimatorIsPlaying())
        {
            audioSource.Play();
        }
    }

    public void PauseAnimation()
    {
        animator.enabled = false;
        playableDirector.Pause();
    }

    public void ResumeAnimation()
    {

        animator.enabled = true;
        playableDirector.Resume();
    }


    public void StopTheAnimation()
    {
        // Runs the Animator 400 times faster instead of disabling it; StartTheAnimation restores
        // speed 1.
        animator.speed = 400;
        playableDirector.Stop();
    }

    public void StartTheAnimation()
    {
        animator.speed = 1;
        // Rebind resets the Animator to its default state, so normalizedTime starts again near 0.
        animator.Rebind();
        playableDirector.Play();

    }

    public bool AnimatorIsPlaying()
    {
        return animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1;
    }
}
