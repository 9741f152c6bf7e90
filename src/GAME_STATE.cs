/// <summary>
/// 游戏状态, Global.GameState 的值; Wait is first, so the game waits until it is started.
/// </summary>
public enum GAME_STATE
{
    Wait,
    OnGame,
    OnPieceAppearAnimation,
    OnKnifeOver,
    OnPieceOver,
    OnPieceBoomAnimation,
    OnNextPiece,
    OnBossStartAnimation,
    OnBossKnifeAnimation,
    OnBossSkillAnimation,
    OnResurrection,
    OnResurrectioning,
    OnOver,
    OnSettlement
}
