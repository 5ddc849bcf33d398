/*
 * Plays interface and jingle clips through this object's AudioSource. PlayOneShot lets overlapping
 * clips sound together instead of cutting each other off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    [Header("Interface")]
    public AudioClip Button;
    public AudioClip NoCash;
    public AudioClip Purchase;

    [Header("Jingles")]
    public AudioClip BeaconEnter;
    public AudioClip RingEnter;
    public AudioClip MissionSuccess;
    public AudioClip PickUp;


    private AudioSource s;

    void Start () {
        s = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip) {
        s.PlayOneShot(clip);
    }
}
