/*
 * Star pickup: any 2D trigger contact plays a sound, destroys the star, adds myValue to both score
 * totals and raises two events.
 */
using UnityEngine;

public class Star : Item
{

	public int myValue = 1000;
	private void OnTriggerEnter2D(Collider2D other)
	{
		TSingleton<Global>.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.HIT_STAR);
		Destroy(gameObject);
		Score.AddScore(myValue);
		Score.LvScore(myValue);
		EventManager.TriggerEvent(EVENT_TYPE.OnScoreChangeTextAnimation, myValue);
		EventManager.TriggerEvent(EVENT_TYPE.OnHitStar, transform.position);
		
	}

	
}
