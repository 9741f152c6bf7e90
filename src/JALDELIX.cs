using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public enum PushType
{
	AD,		//广告
	Video,	//视频
    /// <summary>
    /// Explicit value 3 leaves 2 unused; AD is 0 and Video is 1, so any stored or transmitted
    /// integer codes must keep these numbers.
    /// </summary>
    QUARORIOWall = 3,
}

public interface SDKCallback
{
    void OnMailCountChanged (int count);
    void UseUIMode(int modeId);
    /// <summary>
    /// Server data arrives as a raw string alongside already parsed reward items.
    /// </summary>
    void OnGotServerData (string data, List<GRewardItem> items);
    string GetUserData();
    void JumpPage(string data);
    int GetMaxScore ();
    /// <summary>
    /// isMax selects the maximum reached level rather than the current one.
    /// </summary>
    int GetGameLevel (bool isMax);
    void ShowTips (string tip);


}
public interface OnPlayGameListener {
    //未登录
    void OnNoLogin ();

    //是否在房间
    void OnInRoomError ();

    // 创建游戏房间
    void OnRoomCreated (string roomId);

    // 已加入成员
    void OnPeerJoined(string roomId, List<string> peerIds);

    // 正在连接房间
    void OnRoomConnecting (string roomId);

    // 连接房间成功
    void OnConnectedToRoom (string roomId);

    // 连接成员
    void OnPeersConnected(string roomId, List<string> peerIds);

    // 房间已经连接成功
    void OnRoomConnected (string roomId);

    // 该玩家点击开始按钮
    void OnGameStart ();

    // 离开房间
    void OnLeftRoom (string roomId);

    // 自己已经离开房间
    void OnDisconnectedFromRoom (string roomId);

    
    // 有成员退出
    void OnPeerLeft (string roomId, List<string> peerIds);

    
    // 有几个玩家退出房间，连接断开
    void OnPeersDisconnected(string roomId, List<string> peerIds);

    // 玩家加入房间
    void OnJoinedRoom(string roomId);

    // 发送消息出现问题
    void OnError (string message);
                  
    //游戏消息
    void OnMessage(string playerId, string playerName, string message);

}   
      
/// <summary>
/// Values are explicit and skip 4 and 9, so casts from integer log codes depend on these exact
/// numbers; do not renumber when adding kinds.
/// </summary>
enum _LogType{
		死亡日志=1,
		消费日志=2,
		计费日志=3,
		产出日志=5,
        临时日志=6,
		点击日志=7,
		页面跳转日志=8,
		界面展示日志=10,
}

/// <summary>
/// The SDK's shared state: the game's callback, the package data from the server and the log sender.
/// </summary>
public static class JALDELIX
{
    public static SDKCallback mInf;
    /// <summary>
    /// The last package list message, as received.
    /// </summary>
    public static string serverControlData = "";
    /// <summary>
    /// The package parameters as text, by key.
    /// </summary>
    public static Dictionary<string, string> serverDynamicData = new Dictionary<string, string>();
    public static System.Action<string> _onGotPackageListDataEvent;
    public static JALDELIXLog log = new JALDELIXLog();
}

/// <summary>
/// Hands the SDK's logs to the native layer.
/// </summary>
public class JALDELIXLog
{
    public void SendPaymentLog(bool isBuyItem, int chargeId, int itemIdFor, int consumePath)
    {
        _LogType type = isBuyItem ? _LogType.计费日志 : _LogType.消费日志;
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["chargeId"] = chargeId;
        data["itemId"] = itemIdFor;
        data["consumePath"] = consumePath;
        new AndroidJavaClass("com.sdk.log.LogSender").CallStatic("sendLog", (int)type, Json.Serialize(data));
    }
}
