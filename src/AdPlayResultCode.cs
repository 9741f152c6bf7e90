using UnityEngine;

/// <summary>
/// 广告播放的结果类型  
/// </summary>
public enum AdPlayResultCode
{
    /// <summary>
    /// 成功
    /// </summary>
    成功 = 0,
    /// <summary>
    /// Vip 有 跳过次数
    /// </summary>
    VIP跳过 = 1,
    /// <summary>
    /// 冷却阶段 
    /// </summary>
    CD = 2,
    /// <summary>
    /// 达到 今日最高次数(观看和跳过)
    /// </summary>
    上限 = 3,
    /// <summary>
    /// 一个位置占用 其他游戏位置正在播放
    /// </summary>
    其他广告播放中 = 4,
    /// <summary>
    /// 无数据 查看 奖励广告id 是否有效
    /// </summary>
    无数据 = 5,
    /// <summary>
    /// 正常跳过
    /// </summary>
    跳过 = 6,
    /// <summary>
    /// 未知 特殊情况
    /// </summary>
    未知=7
    
}
