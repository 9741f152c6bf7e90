/*
 * Lists the reward kinds that parsed rewards are tagged with, and declares a listener for
 * player-id and invitation events.
 */
using UnityEngine;

public enum GRewardType
{
    添加物品 = 0, //0
    升级物品 = 1, //1
    解锁到指定关卡 = 2,//2
    解锁后面关卡 = 3,//3
    开启全关卡 = 4,//4
    消耗物品 = 5,//5

    /// <summary>
    /// ParseReward falls back to this for any type code other than 1, 2 or 3.
    /// </summary>
    类型未知 = 6
}

public interface OnPlayGameGlobalListener
{
    void OnGetPlayerId(string playerId, string playerName, PlayGameUserInfo fullData);
    void OnInvitationReceived(string invitorId, string invitorName);
    void OnInvitationRemoved(string playerId);
}
