/// <summary>
/// Config/game_config: single tuning values, each with a description.
/// </summary>
[System.Serializable]
public class GameConfig
{
    public IntField video_coin;     // 看视频得到的金币
    public IntField spin_duration;  // 两次免费转盘之间的分钟数
}
