/*
 * Plays the game's sound effects: each public method calls Play on one AudioSource set in the
 * Inspector, so every sound has a source of its own.
 */
using UnityEngine;

/// <summary>
/// One AudioSource per sound; each method plays its own.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource jumpSound;
    public AudioSource coinSound;
    public AudioSource deathSound;
    public AudioSource hurtSound;
    public AudioSource awwSound;
    public AudioSource bubbleCollectSound;
    public AudioSource bubbleLoseSound;

    /// <summary>
    /// Play restarts this source if it is still sounding, so quick repeated jumps cut the last jump
    /// sound short, while different sounds, on separate sources, can overlap.
    /// </summary>
    public void PlayJumpSound()
    {
        jumpSound.Play();
    }

    public void PlayCoinSound()
    {
        coinSound.Play();
    }

    public void PlayDeathSound()
    {
        deathSound.Play();
    }

    public void PlayHurtSound()
    {
        hurtSound.Play();
    }

    public void PlayAwwSound()
    {
        awwSound.Play();
    }

    public void PlayBubbleCollectSound()
    {
        bubbleCollectSound.Play();
    }

    public void PlayBubbleLoseSound()
    {
        bubbleLoseSound.Play();
    }
}
