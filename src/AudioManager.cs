/*
 * Plays clips from an inspector-assigned list by index on this object's AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
    AudioSource audioSource;
    public List<AudioClip> sounds;
    
	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();

    }
	
	public void PlaySound(int soundID)
    {
        // An index outside the list throws.
        audioSource.PlayOneShot(sounds[soundID]);
    }
}
