using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 玩家数据用于保存到本地的文件
/// </summary>

[Serializable]
public class PlayerDataJson : ISerializationCallbackReceiver
{
    public int coin;        //玩家拥有的金币数
    public int schedule;        //玩家游戏进度
    public int weaponequiped;    //玩家所装备的刀的下标
    public int highscore;    //最高分

    public int mute; //玩家静音
    public int vibrate; //玩家震动
    public int noAd;        //玩家是否取消广告

    public bool IsMusic = true;
    public int firstPlayGame;         //玩家首次游戏（自动刀工姿势问题）
    public long nextSpinTime;        //下一次转盘时间（时间戳）
    public int spinCount;         //转盘次数（惩罚机制）
    public List<string> firstStats;        //首次统计

    //======技能设计
    //技能类型,技能等级
    public Dictionary<int, int> skillLevel;
    //技能类,技能状态
    public Dictionary<int, int> skillState;

    //======刀模式
    public Dictionary<int, int> knifeState;
    //key-value
    [SerializeField]
    private List<int> levelKeys;//list to store the key
    [SerializeField]
    private List<int> levelValues; //list to store the value

    [SerializeField]
    private List<int> stateKeys;//list to store the key
    [SerializeField]
    private List<int> stateValues; //list to store the value


    [SerializeField]
    private List<int> knifeStateKeys;//list to store the key
    [SerializeField]
    private List<int> knifeStateValues; //list to store the value
    /// <summary>
    /// Unity's serializer cannot store a Dictionary, so each one is flattened into key and value
    /// lists. All three dictionaries must be non-null here.
    /// </summary>
    public void OnBeforeSerialize()
    {
        //every time before serializing, load the key and value lists
        levelKeys = new List<int>(skillLevel.Keys);
        // Keys and Values enumerate in the same order, so index i in both lists is one pair.
        levelValues = new List<int>(skillLevel.Values);


        stateKeys = new List<int>(skillState.Keys);
        stateValues = new List<int>(skillState.Values);

        knifeStateKeys = new List<int>(knifeState.Keys);
        knifeStateValues = new List<int>(knifeState.Values);
    }

    public void OnAfterDeserialize()
    {
        //everytime after load , load to the dictionaries
        int lengthLevel = Math.Min(levelKeys.Count, levelValues.Count);

        int lengthState = Mathf.Min(stateKeys.Count, stateValues.Count);


        int lengthKnife = Mathf.Min(knifeStateKeys.Count, knifeStateValues.Count);

        // The dictionaries are rebuilt on every load. A duplicate key in the saved lists makes Add
        // throw.
        skillLevel = new Dictionary<int, int>(lengthLevel);
        skillState = new Dictionary<int, int>(lengthState);

        knifeState = new Dictionary<int, int>(lengthKnife);

        for (int i = 0; i < lengthLevel; i++)
        {
            skillLevel.Add(levelKeys[i], levelValues[i]);
        }
        for (int i = 0; i < lengthState; i++)
        {
            skillState.Add(stateKeys[i], stateValues[i]);
        }

        for (int i = 0; i < lengthKnife; i++)
        {
            knifeState.Add(knifeStateKeys[i], knifeStateValues[i]);
        }
    }
}
