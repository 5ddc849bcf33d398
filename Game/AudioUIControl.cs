/*
 * UI toggle for sound or music muting. Start reads the saved "AudioConfig_Sound" and
 * "AudioConfig_Music" values from PlayerPrefs, which default to 1, and for each role this control
 * has whose value is 0 it swaps the sprite once and marks itself muted. SwitchSound and
 * SwitchMusic then broadcast a mute or unmute message and flip the local flag.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class AudioUIControl : MonoBehaviour {
	
	public bool IsMusic;
	
	public bool IsSound;

	public bool SoundIsMuted;
	
	public bool MusicIsMuted;
	
	public SwapSprite SpriteSwap;
	
	void Start()
	{
		if (IsSound && PlayerPrefs.GetInt("AudioConfig_Sound", 1) == 0)
		{
			// If both IsSound and IsMusic are set and both values are 0, Swap runs twice.
			if (SpriteSwap) SpriteSwap.Swap();
			
			SoundIsMuted = true;
		}

		if (IsMusic && PlayerPrefs.GetInt("AudioConfig_Music", 1) == 0)
		{
			if (SpriteSwap) SpriteSwap.Swap();

			MusicIsMuted = true;
		}
	}
	
	public void SwitchSound()
	{
		if (SoundIsMuted)
		{
			MessageDispatcher.SendMessage("unmute_sound");
		}
		else
		{
			MessageDispatcher.SendMessage("mute_sound");
		}
		
		// The flag flips after sending, so the message sent reflects the state before the click.
		// Nothing in this class writes PlayerPrefs.
		SoundIsMuted = !SoundIsMuted;
	}
	
	public void SwitchMusic()
	{
		if (MusicIsMuted)
		{
			MessageDispatcher.SendMessage("unmute_music");
		}
		else
		{
			MessageDispatcher.SendMessage("mute_music");
		}
		
		MusicIsMuted = !MusicIsMuted;
	}
}
