/*
 * Plays the haduken, punch or grunt clip once at full volume on this object's AudioSource.
 */
using UnityEngine;

[System.Serializable]
public class logoSounds : MonoBehaviour
{
	public AudioClip haduken;
	public AudioClip punch;
	public AudioClip grunt;
	
	public void PlayHaduken()
	{
		audio.PlayOneShot(haduken, 1);
	}
	
	public void PlayPunch()
	{
		audio.PlayOneShot(punch, 1);
	}
	public void PlayGrunt()
	{
		audio.PlayOneShot(grunt, 1);
	}
}
