using System.Collections.Generic;
using UnityEngine;
using LitJson;


/// <summary>
/// 玩家数据类
/// </summary>
public class PlayerData
{
    /// <summary>
    /// Save data kept at runtime. The dictionaries key skills or knives by ID, mapping them to a
    /// level or state.
    /// </summary>
    public FakeInt coin;        //玩家拥有的金币数
    public int schedule;        //玩家游戏进度
    public FakeInt weaponequiped;    //玩家所装备的刀的下标
    public FakeInt highscore;      //最高分
     public int mute; //玩家静音
    public bool isplay = true;
    public int vibrate; //玩家震动
    public int noAd;        //玩家是否取消广告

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
}
