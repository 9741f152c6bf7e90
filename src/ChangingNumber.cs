using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数字滚动: sits on a Text; each value the event carries is counted up (or down) to over the given seconds.
/// </summary>
public class ChangingNumber : MonoBehaviour
{
    private EVENT_TYPE eventType;
    private Text text;
    private float seconds;
    private bool bInit;

    private int from;
    private int to;
    private float time;

    public void Init(EVENT_TYPE eventType, Text text, float seconds)
    {
        if (bInit)
        {
            EventManager.StopListening(this.eventType, OnChange);
        }
        bInit = true;
        this.eventType = eventType;
        this.text = text;
        this.seconds = seconds;
        time = seconds;
        EventManager.StartListening(eventType, OnChange);
    }

    private void OnDestroy()
    {
        if (bInit)
        {
            EventManager.StopListening(eventType, OnChange);
        }
    }

    private void OnChange(object value)
    {
        int.TryParse(text.text, out from);
        to = (int)value;
        time = 0;
        // A hidden text does not update, so it takes the value at once.
        if (!gameObject.activeInHierarchy || seconds <= 0)
        {
            time = seconds;
            text.text = to.ToString();
        }
    }

    private void Update()
    {
        if (!bInit || time >= seconds)
        {
            return;
        }
        time += Time.deltaTime;
        text.text = Mathf.RoundToInt(Mathf.Lerp(from, to, time / seconds)).ToString();
    }
}
