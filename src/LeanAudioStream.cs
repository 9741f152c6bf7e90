/*
 * Streams samples from a float array. OnAudioRead copies the next data.Length samples from
 * position and moves position forward, and OnAudioSetPosition sets it. Their signatures match
 * Unity's AudioClip reader and set-position callbacks.
 */
using UnityEngine;

public class LeanAudioStream
{
	public int position = 0;
	public AudioClip audioClip;
	public float[] audioArr;

	public LeanAudioStream(float[] audioArr)
	{
		this.audioArr = audioArr;
	}

	public void OnAudioRead(float[] data)
	{
		for (int i = 0; i < data.Length; i++) {
			data[i] = audioArr[position];
			position++;
		}
	}

	public void OnAudioSetPosition(int newPosition)
	{
		position = newPosition;
	}
}
