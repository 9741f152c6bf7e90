/*
 * Keeps the player's data in memory and mirrors it to PlayerPrefs under one key as JSON. The
 * playerData property loads on first use: a missing key builds a new player, otherwise the stored
 * PlayerDataJson is copied field by field into PlayerData. In both cases FillStates then adds
 * entries for every configured skill and weapon. SaveData copies the same fields back and writes
 * at once. Every setter here saves immediately, and ChangeCoin also raises both coin events with
 * the new balance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 存档管理: playerData is kept in PlayerPrefs as a PlayerDataJson written by JsonUtility.
/// </summary>
public class SaveManager
{
    private const string SaveKey = "PlayerData";

    private PlayerData m_playerData;

    /// <summary>
    /// Loaded on first use: Global builds this manager before its Singleton is set.
    /// </summary>
    public PlayerData playerData
    {
        get
        {
            if (m_playerData == null)
            {
                Load();
            }
            return m_playerData;
        }
    }

    private void Load()
    {
        // isNew is taken before anything is written, so the first-weapon grant below happens only
        // for a save that did not exist.
        bool isNew = !PlayerPrefs.HasKey(SaveKey);
        m_playerData = isNew ? NewPlayer() : FromJson(JsonUtility.FromJson<PlayerDataJson>(PlayerPrefs.GetString(SaveKey)));
        // FillStates reads ConfigManager through TSingleton<Global>.Singleton, so that has to be
        // reachable by the first playerData access.
        FillStates();
        if (isNew)
        {
            // 新玩家拥有并装备第一把刀
            m_playerData.knifeState[0] = (int)STATE_TYPE.own;
        }
    }

    /// <summary>
    /// A new player's defaults: nothing owned but the first weapon, sound and vibration on.
    /// </summary>
    private PlayerData NewPlayer()
    {
        PlayerData data = new PlayerData();
        data.coin = new FakeInt(0);
        data.weaponequiped = new FakeInt(0);
        data.highscore = new FakeInt(0);
        data.vibrate = 1;
        data.firstStats = new List<string>();
        data.skillLevel = new Dictionary<int, int>();
        data.skillState = new Dictionary<int, int>();
        data.knifeState = new Dictionary<int, int>();
        return data;
    }

    /// <summary>
    /// Every skill id and weapon index of the configs gets an entry (0: not owned).
    /// </summary>
    private void FillStates()
    {
        ConfigManager config = TSingleton<Global>.Singleton.m_ConfigManager;
        // Skill ids come from the config's keys, and weapons use list positions 0 to Count-1 as
        // keys. Existing entries are never overwritten, and entries for ids no longer configured
        // are kept.
        foreach (int id in config.skillConfigs.Keys)
        {
            if (!m_playerData.skillState.ContainsKey(id))
            {
                m_playerData.skillState.Add(id, (int)STATE_TYPE.notown);
            }
            if (!m_playerData.skillLevel.ContainsKey(id))
            {
                m_playerData.skillLevel.Add(id, 0);
            }
        }
        // For example, with five weapon configs and a save holding keys 0 to 2, keys 3 and 4 are
        // added as notown.
        for (int i = 0; i < config.weaponConfigs.Count; i++)
        {
            if (!m_playerData.knifeState.ContainsKey(i))
            {
                m_playerData.knifeState.Add(i, (int)STATE_TYPE.notown);
            }
        }
    }

    private PlayerData FromJson(PlayerDataJson json)
    {
        PlayerData data = new PlayerData();
        data.coin = new FakeInt(json.coin);
        data.schedule = json.schedule;
        data.weaponequiped = new FakeInt(json.weaponequiped);
        data.highscore = new FakeInt(json.highscore);
        data.mute = json.mute;
        // The saved field IsMusic holds PlayerData.isplay; SaveData writes it back under the same
        // name.
        data.isplay = json.IsMusic;
        data.vibrate = json.vibrate;
        data.noAd = json.noAd;
        data.firstPlayGame = json.firstPlayGame;
        data.nextSpinTime = json.nextSpinTime;
        data.spinCount = json.spinCount;
        // Only firstStats gets a fallback for a null value; the three dictionaries are taken as
        // they are.
        data.firstStats = json.firstStats ?? new List<string>();
        data.skillLevel = json.skillLevel;
        data.skillState = json.skillState;
        data.knifeState = json.knifeState;
        return data;
    }

    public void SaveData()
    {
        // Reading through the property makes a SaveData call before any other access still load
        // first, so the defaults are not written over an existing save.
        PlayerData data = playerData;
        PlayerDataJson json = new PlayerDataJson();
        json.coin = data.coin.GetValue();
        json.schedule = data.schedule;
        json.weaponequiped = data.weaponequiped.GetValue();
        json.highscore = data.highscore.GetValue();
        json.mute = data.mute;
        json.IsMusic = data.isplay;
        json.vibrate = data.vibrate;
        json.noAd = data.noAd;
        json.firstPlayGame = data.firstPlayGame;
        json.nextSpinTime = data.nextSpinTime;
        json.spinCount = data.spinCount;
        json.firstStats = data.firstStats;
        json.skillLevel = data.skillLevel;
        json.skillState = data.skillState;
        json.knifeState = data.knifeState;
        PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(json));
        // Save writes to storage on every call, so each setter costs one write.
        PlayerPrefs.Save();
    }

    public int GetSchedule()
    {
        return playerData.schedule;
    }

    public int GetWeaponEquiped()
    {
        return playerData.weaponequiped.GetValue();
    }

    public void SetWeaponEquiped(int index)
    {
        playerData.weaponequiped.SetValue(index);
        SaveData();
    }

    public int GetCoin()
    {
        return playerData.coin.GetValue();
    }

    /// <summary>
    /// Adds delta (negative to spend), saves, and sends the new balance to the coin counter.
    /// </summary>
    public void ChangeCoin(int delta)
    {
        // The delta is added as given, for example a balance of 10 with ChangeCoin(-4) stores 6.
        // Callers that spend must check the balance themselves.
        playerData.coin.SetValue(playerData.coin.GetValue() + delta);
        SaveData();
        // Both events carry the new balance boxed as an int; listeners such as ChangingNumber cast
        // it back with (int).
        EventManager.TriggerEvent(EVENT_TYPE.OnCoinChanged, playerData.coin.GetValue());
        EventManager.TriggerEvent(EVENT_TYPE.OnCoinChangeTextAnimation, playerData.coin.GetValue());
    }
}
