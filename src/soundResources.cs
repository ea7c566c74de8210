/*
 * Loads a clip by name from the sounds folder under Resources and plays it on this object's
 * AudioSource, adding one if absent; a missing clip logs an error and returns.
 */
using UnityEngine;

public class soundResources : MonoBehaviour 
{
	private AudioClip clip;

	void Start () 
	{
		
	}

	void Update () 
	{
		
	}

	public void play(string str)
	{
		clip = (AudioClip)Resources.Load ("sounds/"+str, typeof(AudioClip));
		PlayAudioClip ();
	}

	public void PlayAudioClip() 
	{
		if(clip == null)
		{
			Debug.LogError ("1");
			return;
		}

		AudioSource source = gameObject.GetComponent<AudioSource>();

		if(source == null)
		{
			source = gameObject.AddComponent<AudioSource>();  
		}

		source.clip = clip;
		source.Play();
	}
}
