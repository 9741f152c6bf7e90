using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡分数: sits on a Text of the game menu; when a boss is cleared it shows the stage's score,
/// and clears it when the cleared objects go (EVENT_TYPE.DestroyObj).
/// </summary>
public class UILvScore : MonoBehaviour
{
    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
        text.text = string.Empty;
    }

    private void OnEnable()
    {
        EventManager.StartListening(EVENT_TYPE.ShowLvScore, Show);
        EventManager.StartListening(EVENT_TYPE.DestroyObj, Hide);
    }

    private void OnDisable()
    {
        EventManager.StopListening(EVENT_TYPE.ShowLvScore, Show);
        EventManager.StopListening(EVENT_TYPE.DestroyObj, Hide);
        text.text = string.Empty;
    }

    private void Show(object param)
    {
        text.text = Score.GetLvScore().ToString();
    }

    private void Hide(object param)
    {
        text.text = string.Empty;
    }
}
