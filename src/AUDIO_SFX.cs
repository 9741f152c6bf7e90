/// <summary>
/// 音效类型; Config/audio_config names the clip of each.
/// </summary>
public enum AUDIO_SFX
{
    CLICK,
    HIT,
    HIT_FAILED,
    HIT_STAR,
    PREFECT,
    COMBO,
    BOX,
    ADCOIN,
    CONTINUE_TIMER,
    BOSS_FIGHT_CHALLENGE,
    BOSS_DEFEATED,
    ENCOURAGEMENT
}
