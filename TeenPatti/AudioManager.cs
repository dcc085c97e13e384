/*
 * Plays the game's sound effects through AudioSources assigned in the inspector, and mutes them
 * according to the player's choices in AppSettings. Each public play method passes its source and
 * a category to playAudio. playAudio checks the master sound switch, applies the shared game
 * volume, then checks that category's own switch before starting the clip again. The static
 * INSTANCE is set in Start, so a caller that reads it before any Start has run gets null. Only the
 * timer-ending clip loops: playTimerEndingAudio starts the loop, and stopTickAudio or
 * stopAllSounds clears it.
 */
using UnityEngine;
using TeenPatti.Helpers;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Every source must be assigned in the inspector, because the play and stop methods use them
    /// directly.
    /// </summary>
    public AudioSource cardSeeOtherAudio;
    public AudioSource cardSeeMainPlayerAudio;
    public AudioSource chipsAudio;
    public AudioSource bootAmntCollectionAudio;
    public AudioSource foldAudio;
    public AudioSource cardDealAudio;
    public AudioSource turnAudio;
    public AudioSource timerMidAudio;
    public AudioSource timerEndingAudio;
    public AudioSource winOtherPlayerAudio;
    public AudioSource winMainPlayerAudio;
    public AudioSource turnMenuBtnAudio;
    public AudioSource potAmntIncAudio;
    public AudioSource dealerTipAudio;
    public AudioSource mainMenuBtnAudio;
    public AudioSource notificationAudio;
    public AudioSource seatTapAudio;
    public AudioSource uiMenuBtnTapAudio;
    public AudioSource btnTapAudio;

    /// <summary>
    /// Backing field for INSTANCE. It holds whichever AudioManager ran Start last, so a second
    /// instance in the scene replaces the first.
    /// </summary>
    private static AudioManager instance;

    public static AudioManager INSTANCE
    {
        get { return instance; }
        private set { instance = value; }
    }

    public void Start()
    {
        instance = this;
    }

    /// <summary>
    /// When game sound is off the method returns before touching anything, even the volume. The
    /// volume is written before the category check, so a source whose category is muted still gets
    /// the new volume. Category rest always passes, and the default branch refuses any value
    /// outside the five enum members.
    /// </summary>
    private void playAudio(AudioSource source, AudioCategory category = AudioCategory.rest)
    {
        AppSettings settings = AppSettings.Instance;
        if (!settings.IsGameSoundEnabled)
        {
            return;
        }
        source.volume = settings.GameVolume;

        bool canPlay;
        switch (category)
        {
            case AudioCategory.gameRequest:
                canPlay = settings.IsGameRequestSoundEnabled;
                break;
            case AudioCategory.playerTurn:
                canPlay = settings.IsPlayerTurnSoundSoundEnabled;
                break;
            case AudioCategory.effects:
                canPlay = settings.IsGameEffectSoundsEnabled;
                break;
            case AudioCategory.timeOver:
                canPlay = settings.IsTimeOverSoundEnabled;
                break;
            case AudioCategory.rest:
                canPlay = true;
                break;
            default:
                canPlay = false;
                break;
        }

        if (canPlay)
        {
            // A source that is already playing is stopped and started again, so a repeated trigger
            // restarts the clip instead of being skipped.
            if (source.isPlaying)
            {
                source.Stop();
            }
            source.Play();
        }
    }

    public void vibratePhone()
    {
        // Vibration needs both the master sound switch and the turn-vibrate setting, so turning
        // game sound off also stops vibration.
        if (AppSettings.Instance.IsGameSoundEnabled && AppSettings.Instance.IsPlayerTurnVibrateEnabled)
        {
            Handheld.Vibrate();
        }
    }

    public void playCardSeeOtherPlayerAudio()
    {
        this.playAudio(cardSeeOtherAudio, AudioCategory.effects);
    }

    public void playCardSeeMainPlayerAudio()
    {
        this.playAudio(cardSeeMainPlayerAudio, AudioCategory.effects);
    }

    public void playChipsAudio()
    {
        this.playAudio(chipsAudio, AudioCategory.effects);
    }

    public void playBootAmntCollectionAudio()
    {
        // The boot collection and fold sounds use the player-turn switch, not the effects switch.
        this.playAudio(bootAmntCollectionAudio, AudioCategory.playerTurn);
    }

    public void playFoldAudio()
    {
        this.playAudio(foldAudio, AudioCategory.playerTurn);
    }

    public void playCardDealAudio()
    {
        this.playAudio(cardDealAudio, AudioCategory.effects);
    }

    public void playTurnAudio()
    {
        this.playAudio(turnAudio, AudioCategory.playerTurn);
    }

    public void playTimerMidAudio()
    {
        this.playAudio(timerMidAudio, AudioCategory.playerTurn);
    }

    public void playTimerEndingAudio()
    {
        // The early return keeps repeated calls from the countdown from restarting the loop. loop
        // is set before playAudio so the clip repeats until stopTickAudio. If the sound settings
        // block playback, loop is still left true but the clip never starts.
        if (timerEndingAudio.isPlaying)
        {
            return;
        }
        timerEndingAudio.loop = true;
        this.playAudio(timerEndingAudio, AudioCategory.timeOver);
    }

    public void stopTickAudio()
    {
        // Clearing loop as well as stopping means a later play of this source runs once instead of
        // repeating.
        timerEndingAudio.loop = false;
        timerEndingAudio.Stop();
    }

    public void playWinOtherPlayerAudio()
    {
        this.playAudio(winOtherPlayerAudio, AudioCategory.effects);
    }

    public void playWinMainPlayerAudio()
    {
        this.playAudio(winMainPlayerAudio, AudioCategory.effects);
    }

    public void playTurnMenuBtnAudio()
    {
        this.playAudio(turnMenuBtnAudio, AudioCategory.effects);
    }

    public void playPotAmntIncAudio()
    {
        this.playAudio(potAmntIncAudio, AudioCategory.effects);
    }

    public void stopPotAmntIncAudio()
    {
        // Stops the source directly without checking settings, so it works even while sound is
        // switched off.
        potAmntIncAudio.Stop();
    }

    public void playDealerTipAudio()
    {
        this.playAudio(dealerTipAudio, AudioCategory.effects);
    }

    public void playMainMenuBtnTapAudio()
    {
        this.playAudio(mainMenuBtnAudio, AudioCategory.effects);
    }

    public void playNotificationAudio()
    {
        this.playAudio(notificationAudio, AudioCategory.gameRequest);
    }

    public void playSeatTapAudio()
    {
        this.playAudio(seatTapAudio, AudioCategory.effects);
    }

    public void playUiMenuBtnTapAudio()
    {
        this.playAudio(uiMenuBtnTapAudio, AudioCategory.effects);
    }

    public void playBtnTapAudio()
    {
        this.playAudio(btnTapAudio, AudioCategory.effects);
    }

    public void stopAllSounds()
    {
        // timerEndingAudio is left out of this array; the stopTickAudio call at the end stops it
        // and also clears its loop flag.
        AudioSource[] sources =
        {
            cardSeeOtherAudio, cardSeeMainPlayerAudio, chipsAudio, bootAmntCollectionAudio,
            foldAudio, cardDealAudio, turnAudio, timerMidAudio, winOtherPlayerAudio,
            winMainPlayerAudio, turnMenuBtnAudio, potAmntIncAudio, dealerTipAudio,
            mainMenuBtnAudio, notificationAudio, seatTapAudio, uiMenuBtnTapAudio, btnTapAudio
        };
        foreach (AudioSource source in sources)
        {
            source.Stop();
        }
        this.stopTickAudio();
    }

    /// <summary>
    /// Tells playAudio which setting can mute a sound. rest is muted only by the master switch.
    /// </summary>
    private enum AudioCategory
    {
        gameRequest = 0,
        playerTurn = 1,
        effects = 2,
        timeOver = 3,
        rest = 4,
    }
}
