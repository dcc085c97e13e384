/*
 * Plays the cricket game's sounds through AudioSources set in the Inspector, with one public
 * method per sound. Every play goes through playAudio, which checks the game-sound setting and
 * restarts a clip that is already playing. The component stores itself in INSTANCE when it wakes.
 */
using UnityEngine;
using TeenPatti.Helpers;

/// <summary>
/// Sounds of the cricket poker game
/// </summary>
public class CricketAudioManager : MonoBehaviour
{
    public AudioSource CrowdAmbience;
    public AudioSource crowdCheerAudio;
    public AudioSource crowdAwwwAudio;
    public AudioSource batsManGruntAudio;
    public AudioSource batsManTapBowlledAudio;
    public AudioSource bowlerGruntAudio;
    public AudioSource bawlBounceAudio;
    public AudioSource hitHardAudio;
    public AudioSource hitMidAudio;
    public AudioSource hitSmallAudio;
    public AudioSource showCardAudio;
    public AudioSource chipsAdditionAudio;
    public AudioSource factorChangeInTableAudio;
    public AudioSource factorFinishBlastAudio;

    /// <summary>
    /// Set in Awake, so it is null until the component has woken, and a later instance replaces an
    /// earlier one.
    /// </summary>
    public static CricketAudioManager INSTANCE { get; private set; }

    void Awake()
    {
        INSTANCE = this;
    }

    private void playAudio(AudioSource source)
    {
        // With game sound off nothing starts, but sounds already playing are not stopped here.
        if (!AppSettings.Instance.IsGameSoundEnabled)
        {
            return;
        }
        // Stopping first means a repeat call replays the clip from its start.
        if (source.isPlaying)
        {
            source.Stop();
        }
        source.Play();
    }

    public void playCrowdAmbienceAudio(float volume)
    {
        // Volume and looping are set even when sound is off, so they still hold for a later call.
        CrowdAmbience.volume = volume;
        CrowdAmbience.loop = true;
        this.playAudio(CrowdAmbience);
    }

    public void playCrowdCheerAudio()
    {
        this.playAudio(crowdCheerAudio);
    }

    public void playCrowdAwwwAudio()
    {
        this.playAudio(crowdAwwwAudio);
    }

    public void playBatsManGruntlAudio()
    {
        this.playAudio(batsManGruntAudio);
    }

    public void playBatsManTapBowlledAudio()
    {
        this.playAudio(batsManTapBowlledAudio);
    }

    public void playBowlerGruntAudio()
    {
        this.playAudio(bowlerGruntAudio);
    }

    public void playBawlbounceAudio()
    {
        this.playAudio(bawlBounceAudio);
    }

    public void playHitHardAudio()
    {
        this.playAudio(hitHardAudio);
    }

    public void playHitMidAudio()
    {
        this.playAudio(hitMidAudio);
    }

    public void playHitSmallAudio()
    {
        this.playAudio(hitSmallAudio);
    }

    public void playShowCardAudio()
    {
        this.playAudio(showCardAudio);
    }

    public void playChipsAdditionAudio()
    {
        // This sound keeps looping until stopChipsAdditionAudio is called.
        chipsAdditionAudio.loop = true;
        this.playAudio(chipsAdditionAudio);
    }

    public void stopChipsAdditionAudio()
    {
        // Stopping does not check the sound setting, so a loop started before sound was turned off
        // can still be ended.
        chipsAdditionAudio.loop = false;
        chipsAdditionAudio.Stop();
    }

    public void playFactorChangeInTableAudio()
    {
        this.playAudio(factorChangeInTableAudio);
    }

    public void playFactorFinishBlastAudio()
    {
        this.playAudio(factorFinishBlastAudio);
    }
}
