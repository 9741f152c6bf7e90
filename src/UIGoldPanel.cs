/*
 * Shows the player's coin total and animates coins flying toward coinObj. Start seeds the text
 * from the save data and binds it to ChangingNumber. While enabled, the panel listens for coin
 * events and spawns pooled coin sprites that burst out, travel to coinObj, and return to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGoldPanel : MonoBehaviour
{
    public Text coinText;
    public GameObject coinObj;

    void Start()
    {
        // Start runs after OnEnable, so the listeners are already registered when the text is
        // seeded.
        coinText.GetComponent<ChangingNumber>().Init(EVENT_TYPE.OnCoinChangeTextAnimation,coinText,0.6f);
        coinText.text = TSingleton<Global>.Singleton.m_SaveManager.GetCoin().ToString();
    }
    void Update()
    {
    }


    void OnEnable()
    {
        EventManager.StartListening(EVENT_TYPE.OnCoinChanged, OnCoinChanged);
        EventManager.StartListening(EVENT_TYPE.OnCoinChangeFlyAnimation, OnCoinChangeAnimation);
        EventManager.StartListening(EVENT_TYPE.OnHitCoin, OnHitCoin);
    }

    void OnDisable()
    {
        EventManager.StopListening(EVENT_TYPE.OnCoinChanged, OnCoinChanged);
        EventManager.StopListening(EVENT_TYPE.OnCoinChangeFlyAnimation, OnCoinChangeAnimation);
        EventManager.StopListening(EVENT_TYPE.OnHitCoin, OnHitCoin);
    }

    void OnCoinChanged(object param)
    {
    }

    private void UICoinShow(object t)
    {
        if (!this.transform.gameObject.activeSelf)
            return;
    }

    void OnCoinChangeAnimation(object param)
    {
        // The payload layout is [count, x, y]. The count is capped at 20 coins, so 35 spawns 20,
        // and z is 0.
        float[] payload = (float[])param;
        Vector3 originalPos = new Vector3(payload[1], payload[2]);
        for (int i = 0; i < Mathf.Min(20,(int)payload[0]); i++)
        {
            GameObject coin = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("coin", PREFAB_TYPE.EFFECT,1);
            coin.transform.SetParent(transform.parent);
            coin.transform.localScale = Vector3.zero;
            coin.transform.position = originalPos;
            // Each coin pops to a random offset within ±1 over 0.4 s. After a random 0.4–0.7 s
            // delay it flies to coinObj for 0.7 s and is despawned when that flight ends; for
            // example, a delay of 0.5 gives 1.2 s. Because the delay is at least 0.4, the two
            // moves never overlap.
            coin.transform.DOMove(originalPos+new Vector3(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f, 1f)), 0.4f).SetEase(Ease.OutBack);
            coin.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);
            float time = UnityEngine.Random.Range(0.4f,0.7f);
            coin.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, (Random.Range(0, 100) >= 50) ? 360 : -360), 0.7f, RotateMode.FastBeyond360).SetDelay(time).SetEase(Ease.OutQuad);
            coin.transform.DOMove(coinObj.transform.position, 0.7f).SetDelay(time).SetEase(Ease.OutQuad);
            DOVirtual.DelayedCall(0.7f+ time, () =>{
                TSingleton<PrefabPoolManager>.Singleton.DespawnObject(coin, PREFAB_TYPE.EFFECT);
            });
        }
    }

    void OnHitCoin(object param)
    {
        // The argument must be a boxed Vector3. The timing matches the star hit without spin or
        // shrink, and both the coin and the burst return to the pool at 0.85 s.
        Vector3 pos = (Vector3)param;
        GameObject coin = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("coin", PREFAB_TYPE.EFFECT,1);
        coin.transform.SetParent(transform.parent);
        coin.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        coin.transform.position = pos;
        coin.transform.DOScale(2, 0.07f).SetEase(Ease.OutQuad);
        coin.transform.DOScale(1.2f, 0.25f).SetEase(Ease.OutQuad).SetDelay(0.07f);
        float time = 0.15f;
        coin.transform.DOMove(coinObj.transform.position, 0.7f).SetDelay(time).SetEase(Ease.OutQuad);

        GameObject effect = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("skillball_boom", PREFAB_TYPE.EFFECT, 1);
        effect.transform.localScale = new Vector3(2, 2, 2);
        effect.transform.position = pos;

        DOVirtual.DelayedCall(0.7f + time, () =>
        {
            TSingleton<PrefabPoolManager>.Singleton.DespawnObject(coin, PREFAB_TYPE.EFFECT);
            TSingleton<PrefabPoolManager>.Singleton.DespawnObject(effect, PREFAB_TYPE.EFFECT);
        });
    }
}
