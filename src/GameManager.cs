/*
 * Runs the gameplay loop once per frame as a state machine over the static Global.GameState.
 * Update checks the state in a fixed order and calls the piece and knife managers for it. Several
 * branches switch to an in-progress state at once so their work happens only once. Screen taps
 * also track combos by timing the gap between taps. Init must run first so that OnStartGame is
 * listening for OnGameStart; that handler enters OnGame, and OnGameOver moves to OnSettlement,
 * shows the defeat panel and reports the failure.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GameManager
{
    public PieceManager pieceManager = new PieceManager();
    public KnifeManager knifeManager = new KnifeManager();
    public SkillManager skillManager = new SkillManager();

    /// <summary>
    /// -1 means no tap yet; after the first tap it holds the seconds since the last tap, advanced
    /// in Update.
    /// </summary>
    private float timeSinceLastTap = -1;
    /// <summary>
    /// Number of back-to-back taps, each within 0.3 s of the one before; set back to 0 when a
    /// longer gap comes.
    /// </summary>
    private int comboNum = 0;
    private static TweenCallback ev;

    public GameManager()
    {

    }

    /// <summary>
    /// The piece, knife and pool managers are set up before the start listener is registered.
    /// </summary>
    public void Init()
    {
        pieceManager.Init();
        knifeManager.Init();
        TSingleton<PrefabPoolManager>.Singleton.Init();
        EventManager.StartListening(EVENT_TYPE.OnGameStart, OnStartGame);
    }

    public void Update()
    {
        // The clock only runs after the first tap, so it stays at -1 until then.
        if (0 <= timeSinceLastTap)
        {
            timeSinceLastTap += Time.deltaTime;
        }

        #region 玩家点击屏幕  游戏进入pieceappearing状态时允许外部点击
        //当状态在游戏中 && 有点击屏幕的动作
        if (Global.GameState == GAME_STATE.OnGame && Input.GetMouseButtonDown(0))
        {
            // The knife reacts to every tap while playing; the combo bookkeeping below only
            // affects the ComBo event. Example: taps at 0, 0.2 and 0.45 s give combo 1 and then 2,
            // and a later tap after a 0.5 s gap resets it to 0 without an event.
            knifeManager.OnClick();
            //如果刚开始游戏
            if (timeSinceLastTap == -1)
            {
                timeSinceLastTap = 0;
            }
            //暴击
            else if (timeSinceLastTap <= 0.3f)
            {
                comboNum++;
                EventManager.TriggerEvent(EVENT_TYPE.ComBo, comboNum);
                timeSinceLastTap = 0;
            }
            else
            {
                timeSinceLastTap = 0;
                comboNum = 0;
            }
        }
        #endregion

        #region 游戏进行中 刀是否砍到目标
        // Settlement runs on any frame where CheckKnifeProcess returns true during play.
        if (Global.GameState == GAME_STATE.OnGame && knifeManager.CheckKnifeProcess())
        {
            knifeManager.Settlement();
        }
        #endregion

        #region 当前piece 已经完成动画后 切换游戏状态为小刀弹出
        if (Global.GameState == GAME_STATE.OnPieceAppearAnimation)
        {
            Debug.Log(pieceManager.GetCurrentPiece().bReady);
            //当前piece 已经完成动画后 同时当前的状态时可以进行点击操作
            if (pieceManager.GetCurrentPiece().bReady)
            {
                Global.GameState = GAME_STATE.OnPieceAppearAnimation;
                knifeManager.NextKnife();
            }
        }
        #endregion

        #region piece已完成当前刀子组 进入下一组刀子
        if (Global.GameState == GAME_STATE.OnKnifeOver)
        {
            //into下一个knifegroup
            knifeManager.NextKnife();
        }
        #endregion

        #region Piece Over处理
        if (Global.GameState == GAME_STATE.OnPieceOver)
        {
            // Leaving OnPieceOver at once keeps the boom, knife fall and delayed call from
            // starting again on later frames; OnPieceOver follows 1.5 s later.
            Global.GameState = GAME_STATE.OnPieceBoomAnimation;
            //播放Piece 爆炸
            pieceManager.ShowBoomAnimation();
            //砧板上所有小刀砸落到地面
            knifeManager.KnifeFlyAnimation();
            DOVirtual.DelayedCall(1.5f, () =>
               {
                   pieceManager.OnPieceOver();
               });
        }
        #endregion

        #region Boss特殊刀局动画完成数处理
        // The boss round waits until the WeaponLottery menu is closed, then moves on to the next
        // piece.
        if (Global.GameState == GAME_STATE.OnBossKnifeAnimation && !UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery).activeSelf)
        {
            //抽刀动画播放完成
            Global.GameState = GAME_STATE.OnNextPiece;
        }
        #endregion

        #region Boss特殊技能局动画完成数处理
        if (Global.GameState == GAME_STATE.OnBossSkillAnimation && !UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery).activeSelf)
        {
            Global.GameState = GAME_STATE.OnNextPiece;
        }

        #endregion

        #region 获得下一个piece
        // ToNextPiece is called on every frame that the state stays OnNextPiece.
        if (Global.GameState == GAME_STATE.OnNextPiece)
        {
            pieceManager.ToNextPiece();
        }
        #endregion

        #region 复活处理
        if (Global.GameState == GAME_STATE.OnResurrection)
        {
            // Leaving OnResurrection at once keeps the delayed call from being scheduled every
            // frame. After 1 s the continue panel opens; it sets OnOver when the run is not continued.
            Global.GameState = GAME_STATE.OnResurrectioning;
            // The current piece is paused before the continue panel appears 1 s later.
            pieceManager.GetCurrentPiece().pause = true;
            DOVirtual.DelayedCall(1, () =>
             {
                 UIPanelSwitch.instance.GetMenu(UITool.ResurrectionPanel).SetActive(true);
             });
        }
        // OnGameOver switches to OnSettlement, so it runs once per game over.
        if (Global.GameState == GAME_STATE.OnOver)
        {
            OnGameOver();
        }
        #endregion
    }
    /// <summary>
    /// The event parameter is unused; the state is set to OnGame before skills and pieces are
    /// initialized and the level score is cleared.
    /// </summary>
    public void OnStartGame(object param)
    {
        Debug.Log("开始游戏");
        Global.GameState = GAME_STATE.OnGame;
        skillManager.Init();
        pieceManager.StartGame();
        Score.LvScoreClear();
    }

    public void OnGameOver()
    {
        Debug.Log("游戏失败");
        Global.GameState = GAME_STATE.OnSettlement;
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        // Builds "schedule+1,piece+1"; for example, schedule 2 and piece index 0 give "3,1".
        eventData.Add("level", TSingleton<Global>.Singleton.m_SaveManager.playerData.schedule + 1 + "," + (pieceManager.currentPiece + 1));

        // The managers are shut down before the defeat panel and the interstitial ad are shown.
        pieceManager.OnOver();
        knifeManager.OnOver();
        UIPanelSwitch.instance.PanelSwitch(UITool.GameMenuPanel, UITool.DefeatedMenuPanel, UIAnEnum.flick);
        TSingleton<Global>.Singleton.adManager.ShowInterstitialAd(string.Empty, false);

        TSingleton<Global>.Singleton.m_SocialAndStats.OnFirstEvent("First_Failed");
        TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Failed", eventData);
    }


}
