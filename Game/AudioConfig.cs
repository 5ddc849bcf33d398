/*
 * Listens for mute and unmute messages for sound and music, and stores each choice in PlayerPrefs
 * under AudioConfig_Sound or AudioConfig_Music, as 1 for on and 0 for muted. CheckConfig is called
 * once at Start and again after each change.
 */
using UnityEngine;

public class AudioConfig : MonoBehaviour {
   

    void Start() {
         CheckConfig();

        // Listeners are added in Start and removed in OnDestroy, so messages sent before this
        // component starts are not recorded.
        com.ootii.Messages.MessageDispatcher.AddListener("mute_sound",OnMute);
        com.ootii.Messages.MessageDispatcher.AddListener("unmute_sound", OnUnMute);
        com.ootii.Messages.MessageDispatcher.AddListener("mute_music", OnMuteMusic);
        com.ootii.Messages.MessageDispatcher.AddListener("unmute_music", OnUnMuteMusic);     
    }

    void CheckConfig() {
    }

    void OnDestroy() {
        com.ootii.Messages.MessageDispatcher.RemoveListener("mute_sound", OnMute);
        com.ootii.Messages.MessageDispatcher.RemoveListener("unmute_sound", OnUnMute);
        com.ootii.Messages.MessageDispatcher.RemoveListener("mute_music", OnMuteMusic);
        com.ootii.Messages.MessageDispatcher.RemoveListener("unmute_music", OnUnMuteMusic);
    }

    void OnUnMute(com.ootii.Messages.IMessage e) {
        PlayerPrefs.SetInt("AudioConfig_Sound",1);
        CheckConfig();
    }

    void OnMute(com.ootii.Messages.IMessage e) {
        PlayerPrefs.SetInt("AudioConfig_Sound", 0);
        CheckConfig();
    }

    void OnUnMuteMusic(com.ootii.Messages.IMessage e) {
        PlayerPrefs.SetInt("AudioConfig_Music",1);
        CheckConfig();
    }

    void OnMuteMusic(com.ootii.Messages.IMessage e) {
        PlayerPrefs.SetInt("AudioConfig_Music", 0);
        CheckConfig();
    }
}
