/*
 * Translates a UI Text's key when it is enabled and registers the label, so ChangeLang can update
 * it later. The label is unregistered when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangLabelHelper : MonoBehaviour
{
    public string key;
    
    private void OnEnable()
    {
        if (GetComponent<Text>() && TSingleton<Global>.Singleton.m_LangManager != null)
        {
            Text label = GetComponent<Text>();

            var text = TSingleton<Global>.Singleton.m_LangManager.GetTranslation(key);
            // GetTranslation returns the key itself when the key is missing, so unknown keys leave
            // the label's text unchanged and unregistered.
            if (text != key)
            {
                label.text = text;
                TSingleton<Global>.Singleton.m_LangManager.RegisterText(label, key);
            }
        }
    }

    private void OnDisable()
    {
        if (GetComponent<Text>())
        {
            TSingleton<Global>.Singleton.m_LangManager.UnRegisterText(GetComponent<Text>());
        }
    }
}
