/*
 * Drives one AudioSource as either music or a sound effect, as chosen by IsMusic. Awake subscribes
 * to the matching mute and unmute message pair and applies the saved PlayerPrefs setting, where 1
 * means on and on is the default. Pause messages arrive through the OnPause override from
 * OnPauseTrigger. OnDestroy reads IsMusic to remove the same pair, so IsMusic must not change
 * after Awake.
 */
using UnityEngine;
using com.ootii.Messages;

public class SoundController : OnPauseTrigger {
    public bool IsMusic = false;
    public bool MuteOnPause = false;
    private AudioSource audioSource;
    public bool AffectedByPause = true;

    void Awake() {
        audioSource = GetComponent<AudioSource>();

        if (IsMusic) {
            MessageDispatcher.AddListener("mute_music", OnMusicMute);
            MessageDispatcher.AddListener("unmute_music", OnMusicUnMute);

            // Music that is enabled starts playing and is unmuted. Disabled music is muted without
            // being started.
            if (PlayerPrefs.GetInt("AudioConfig_Music", 1) == 1) {
                if (audioSource) {
                    OnMusicUnMute();
                }
            } else {
                if ( audioSource) {
                    if (audioSource!=null)
                        OnMusicMute();
                }
            }
        } else {
            MessageDispatcher.AddListener("mute_sound", OnSoundMute);
            MessageDispatcher.AddListener("unmute_sound", OnSoundUnMute);

            // An enabled sound effect plays at once. A disabled one is muted and not started.
            if (PlayerPrefs.GetInt("AudioConfig_Sound", 1) == 1) {
                if (audioSource) {
                    audioSource.Play();
                }
            } else {
                if (audioSource) {
                    audioSource.mute = true;
                }
            }
        }
    }


    /// <summary>
    /// Keeps the base class Start running.
    /// </summary>
    protected override void Start() {
        base.Start();
    }

    void OnDestroy() {
        if(IsMusic) {
            MessageDispatcher.RemoveListener("mute_music", OnMusicMute);
            MessageDispatcher.RemoveListener("unmute_music", OnMusicUnMute);
        }

        else {
            MessageDispatcher.RemoveListener("mute_sound", OnSoundMute);
            MessageDispatcher.RemoveListener("unmute_sound", OnSoundUnMute);
        }
    }

    private void OnMusicUnMute(IMessage e = null) {
        if (audioSource) {
            // Play is called only when the source is stopped, so unmuting does not restart music
            // already playing.
            if (!audioSource.isPlaying) {
                audioSource.Play();
            }
            audioSource.mute = false;
        }
    }

    private void OnMusicMute(IMessage e = null) {
        if (audioSource) {
            audioSource.mute = true;
        }
    }

    /// <summary>
    /// Unlike music, this only clears the mute and never starts playback.
    /// </summary>
    private void OnSoundUnMute(IMessage e = null) {
        if (audioSource) {
            audioSource.mute = false;
        }
    }

    private void OnSoundMute(IMessage e = null) {
        if (audioSource) {
            audioSource.mute = true;
        }
    }


    protected override void OnPause(IMessage e) {
        // With AffectedByPause off, this source ignores pause and resume entirely.
        if(!AffectedByPause) {
            return;
        }

        PauseEvent ev = e as PauseEvent;

        // With MuteOnPause set, the source keeps playing silently. Otherwise it is paused, and
        // Play is called again on resume.
        if (ev.isPaused) {
            if (audioSource) {
                if (MuteOnPause) {
                    audioSource.mute = true;
                } else {
                    audioSource.Pause();
                }
            }
        } else {
            if (audioSource) {
                if (MuteOnPause) {
                    // Back to the player's own mute setting.
                    audioSource.mute = PlayerPrefs.GetInt(IsMusic ? "AudioConfig_Music" : "AudioConfig_Sound", 1) == 0;
                } else {
                    audioSource.Play();
                }
            }
        }
    }
}
