using UnityEngine;

/// <summary>
/// A coin on the piece: any 2D trigger contact gives one coin, then it is gone.
/// </summary>
public class Coin : Item
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        TSingleton<Global>.Singleton.m_SaveManager.ChangeCoin(1);
        EventManager.TriggerEvent(EVENT_TYPE.OnHitCoin, transform.position);
        Destroy(gameObject);
    }
}
