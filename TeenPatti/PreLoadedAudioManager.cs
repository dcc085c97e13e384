/*
 * Plays the three button-tap sounds through one shared routine that applies the app's sound
 * settings, each under the effects category. The static INSTANCE is assigned only in Start, so it
 * is null until this component has started.
 */
using UnityEngine;

using TeenPatti.Helpers;


public class PreLoadedAudioManager : MonoBehaviour {

	private static PreLoadedAudioManager instance;
	private enum AudioCategory { gameRequest,playerTurn,effects,timeOver, rest }
	
	public AudioSource btnTapAudio;
	public AudioSource uiBtnTapAudio;
	public AudioSource mainBtnTapAudio;

	public static PreLoadedAudioManager INSTANCE {
		get
		{
			return instance;
		}
		private set
		{
			instance = value;
		}
	}

	public void Start()
	{
		instance = this;
	}

	public void playBtnTapAudio()
	{
		playAudio(btnTapAudio, AudioCategory.effects);
	}

	public void playUiBtnTapAudio()
	{
		playAudio(uiBtnTapAudio, AudioCategory.effects);
	}

	public void playMainBtnTapAudio()
	{
		playAudio(mainBtnTapAudio, AudioCategory.effects);
	}

	/// <summary>
	/// Returns silently when game sound is off. Otherwise it sets the volume and checks the
	/// category's own toggle (rest has none). It then restarts the source, stopping it first if it
	/// is still playing, so a repeated tap starts over instead of being skipped.
	/// </summary>
	private void playAudio(AudioSource source, AudioCategory category = AudioCategory.rest)
	{
		if ( !AppSettings.Instance.IsGameSoundEnabled )
		{
			return;
		}

		source.volume = AppSettings.Instance.GameVolume;
		switch ( category )
		{
		case AudioCategory.gameRequest:
			if ( !AppSettings.Instance.IsGameRequestSoundEnabled )
			{
				return;
			}
			if ( source.isPlaying )
			{
				source.Stop();
			}
			source.Play();
			break;
		case AudioCategory.playerTurn:
			if ( !AppSettings.Instance.IsPlayerTurnSoundSoundEnabled )
			{
				return;
			}
			if ( source.isPlaying )
			{
				source.Stop();
			}
			source.Play();
			break;
		case AudioCategory.effects:
			if ( !AppSettings.Instance.IsGameEffectSoundsEnabled )
			{
				return;
			}
			if ( source.isPlaying )
			{
				source.Stop();
			}
			source.Play();
			break;
		case AudioCategory.timeOver:
			if ( !AppSettings.Instance.IsTimeOverSoundEnabled )
			{
				return;
			}
			if ( source.isPlaying )
			{
				source.Stop();
			}
			source.Play();
			break;
		case AudioCategory.rest:
			if ( source.isPlaying )
			{
				source.Stop();
			}
			source.Play();
			break;
		}
	}
}
