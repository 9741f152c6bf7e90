/*
 * Loads a table of key to language to text from the Resources JSON Config/lang, and keeps the
 * current language code. When the language changes, it rewrites every registered UI Text. Init
 * must run before GetTranslation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LangItem
{
    public string key;
	public Dictionary<string, string> translations;
}

public class LangManager
{
    public string lang;

	public Dictionary<string, LangItem> m_langs = new Dictionary<string, LangItem>();
	public Dictionary<Text, string> uiTexts = new Dictionary<Text, string>();
	public List<string> availableLangs = new List<string>();
    
    /// <summary>
	/// 初始化
	/// </summary>
	public void Init()
    {
		InitDic();
		// 获取系统语言
		InitSystemLang();
	}

	private void InitDic()
	{
		// Expects a JSON object of keys, each an object that maps language codes to text.
		// availableLangs lists the codes in the order they are first seen.
		string jsonStr = Resources.Load<TextAsset>("Config/lang").text;
		JsonData jd = LitJson.JsonMapper.ToObject(jsonStr);
		var keys = jd.Keys;
		foreach (var k in keys)
		{
			// 每个键值
			LangItem item = new LangItem();
			item.key = k;
			item.translations = new Dictionary<string, string>();
			var langs = jd[k].Keys;

			// 遍历每个语言
			foreach (var l in langs)
			{
				item.translations.Add(l, jd[k][l].ToString());

				// 添加可用语言
				if (!availableLangs.Contains(l))
					availableLangs.Add(l);
			}

			// 添加到字典
			m_langs.Add(k, item);
		}
	}

    private void InitSystemLang()
    {
		if (UnityEngine.Application.systemLanguage != SystemLanguage.English)
		{
			this.lang = "en";
		}
		else
		{
		    this.lang = "en";
		}
    }

    //根据key得到翻译结果
    public string GetTranslation(string key)
    {
		// A missing key comes back unchanged. A key that is found must have an entry for lang, or
		// the indexer throws KeyNotFoundException.
		if(m_langs.ContainsKey(key))
		{
			// 通过key找到了翻译 
			// 找到当前语言的翻译
			key = m_langs[key].translations[lang];
		}

		return key;
    }

    public void ChangeLang(string lang)
    {
		this.lang = lang;

		foreach(var item in uiTexts)
		{
			item.Key.text = GetTranslation(item.Value);
		}
    }

    public void RegisterText(Text text, string key)
    {
		// A Text that is already registered keeps its first key.
		if (!uiTexts.ContainsKey(text))
		{
			uiTexts.Add(text, key);
		}
    }

	public void UnRegisterText(Text text)
	{
		if (uiTexts.ContainsKey(text))
		{
			uiTexts.Remove(text);
		}
	}

}
