using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class VideoPlayer : MonoBehaviour
{
	private string pathWithOutSlash;
	private string prefix;
	private int numOfFrame;
	private AudioSource audioSource;

	private Image image;
	private bool requestPlay;
	private bool inited;

	private bool playWithAudio = true;
	private string audioPath = string.Empty;
	private AudioClip audioClip;

	void Start ()
	{
		image = GetComponent<Image> ();
		audioSource = GetComponent<AudioSource> ();
		inited = true;
		// A Play call made before Start is deferred and run here, once image and audioSource
		// exist.
		if (requestPlay) {
			requestPlay = false;
			DoPlay ();
		}
	}

	internal void Stop ()
	{
		LeanTween.cancel (this.gameObject);
		audioSource.Stop ();
	}

	private List<Sprite> LoadSprites ()
	{
		List<Sprite> result = new List<Sprite> ();
		for (int i = 0; i < numOfFrame; i++) {
			result.Add (Resources.Load<Sprite> (pathWithOutSlash + "/" + prefix + Utils.PaddingZero (i, 3)));
		}
		return result;
	}

	/// <summary>
	/// Init the specified pathWithoutSlash, prefix, framNum and pathToAudio.
	/// </summary>
	/// <param name="pathWithoutSlash">Path to resource folder without slash at the end.</param>
	/// <param name="prefix">files prefix in resource folder.</param>
	/// <param name="framNum">Fram number.</param>
	/// <param name="pathToAudio">Path to the audio resource.</param>
	public void Init (string pathWithoutSlash, string prefix, int framNum, string pathToAudio)
	{
		pathWithOutSlash = pathWithoutSlash;
		numOfFrame = framNum;
		this.prefix = prefix;
		// An empty path or the same path keeps the already loaded clip.
		if (pathToAudio != string.Empty && audioPath != pathToAudio) {
			audioPath = pathToAudio;
			audioClip = ResourceLoader.Ins.Load<AudioClip> (audioPath, false);
		}
	}

	public void Play (bool withSound = true)
	{
		playWithAudio = withSound;

		if (inited) {
			DoPlay ();
		} else {
			requestPlay = true;
		}
	}

	private void DoPlay ()
	{
		var listSprites = LoadSprites ();

		// The frames are spread over the audio clip's length, so a clip is needed even when
		// playing without sound. With 30 frames the value runs 0 to 29 and is truncated.
		LeanTween.value(this.gameObject, 0, listSprites.Count - 1, audioClip.length).setOnUpdate((float
		value) => {
			var index =(int) value;
			image.sprite = listSprites[index];
			if(image.sprite == null) {
				Debug.Log("adsfasdf");
			}
		});

		if (playWithAudio) {
			if (audioSource.clip != audioClip) {
				audioSource.clip = audioClip;
			}
			audioSource.Play ();
		}
	}
}
