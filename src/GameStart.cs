using UnityEngine;

/// <summary>
/// 游戏入口: the first root object of the Main scene. It sets Global up once and runs its frame.
/// </summary>
public class GameStart : MonoBehaviour
{
    private void Awake()
    {
        Global.Singleton.Init();
    }

    private void Update()
    {
        Global.Singleton.Update();
    }
}
