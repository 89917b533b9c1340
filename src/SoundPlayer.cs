/*
 * Plays short effects and one music track through two AudioSources added to its own GameObject,
 * with clips looked up by name in the dictionary given to initSound. initSound must be called
 * before any play method, and an unknown name throws KeyNotFoundException. Mute flags are kept
 * alongside the sources so the getters can report them.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    private static SoundPlayer ins;
    private AudioSource auSourceMultiple;
    private AudioSource musicSourceSingle;
    private Dictionary<string,AudioClip> dicSound;
    private bool isMuteSound;
    private bool isMuteMusic;

    /// <summary>
    /// Set by the first SoundPlayer to wake; later ones still add their own sources but are not
    /// reachable here.
    /// </summary>
    public static SoundPlayer Ins { get { return ins; } }

    void Awake()
	{
        if (ins == null) {
            ins = GetComponent<SoundPlayer>();
        }
		// Sources are created in Awake, so play or mute calls from other Start or Awake methods find them.
		auSourceMultiple = gameObject.AddComponent<AudioSource>();
		musicSourceSingle = gameObject.AddComponent<AudioSource>();
	}

    public void initSound(Dictionary<string,AudioClip> dicSound)
	{
        this.dicSound = dicSound;
	}

    public void playMusic(string soundName,bool loop = true)
	{
        musicSourceSingle.loop = loop;
        musicSourceSingle.clip = dicSound[soundName];
        musicSourceSingle.Play();
	}

    public void StopMusic()
	{
		musicSourceSingle.Stop();
	}

    public void playSound(string soundName,bool stopSameSound = false,bool loop = false)
	{
        // PlayOneShot lets effects overlap on the one source.
        auSourceMultiple.PlayOneShot(dicSound[soundName]);
	}

    public void muteSound(bool mute)
	{
        this.isMuteSound = mute;
        auSourceMultiple.mute = mute;
	}

	public void muteMusic(bool mute)
	{
		musicSourceSingle.mute = mute;
        this.isMuteMusic = mute;
	}

    public bool getIsMuteSound()
	{
        return isMuteSound;
	}

	public bool getIsMuteMusic()
	{
		return isMuteMusic;
	}

    public void TransitionToMusic(string name,float transTime)
	{
        // Fades music volume from 1 to 0 over transTime, switches the clip with looping on, then
        // fades from 0 to 1 over the same time. The fade starts from full volume whatever the
        // current level.
        LeanTween.value(1f, 0f, transTime).setOnUpdate(SetCurrentVolumeMusicVolume).setOnComplete(()=>{
            playMusic(name);
            LeanTween.value(0f,1f,transTime).setOnUpdate(SetCurrentVolumeMusicVolume);
        });
	}

    void SetCurrentVolumeMusicVolume(float value)
	{
        musicSourceSingle.volume = value;
	} 
}
