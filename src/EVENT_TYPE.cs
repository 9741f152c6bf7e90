/// <summary>
/// 游戏内事件类型, EventManager 为每个类型保存一个 ParamEvent
/// </summary>
public enum EVENT_TYPE
{
    /// <summary>
    /// EventManager builds its table from Enum.GetValues, so a member added here gets its own
    /// ParamEvent with no other change.
    /// </summary>
    ComBo,
    DestroyObj,
    OnChangePiece,
    OnChangeSkillIcion,
    OnCloseSkillAndKnifeMenu,
    OnCoinChangeFlyAnimation,
    OnCoinChangeTextAnimation,
    OnCoinChanged,
    OnDefBgChange,
    OnGameStart,
    OnHitCoin,
    OnHitStar,
    OnKnifeTipChange,
    OnRefreshMainBtnNew,
    OnRewardAdClosed,
    OnRewardAdFinish,
    OnScoreChangeTextAnimation,
    OnScoreChangeTo,
    Perfect,
    ShowLvScore,
    UPADETSKILLICON
}
