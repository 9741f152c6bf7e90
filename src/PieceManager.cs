/*
 * Runs one stage as a list of Piece targets, built from the level config and shown one at a time
 * through the index currentPiece. Init must come first to create the boss animations and find
 * pieceRoot; StartGame then loads the saved stage and shows the first piece. After each target,
 * OnPieceOver moves the index on; ToNextPiece hides the previous piece, resets knives and skills
 * and shows the next. The last piece is the boss: its defeat plays a timed sequence with unlocks,
 * and the next ToNextPiece calls OnStageWin, which saves the new stage and reloads.
 * Global.GameState is written at each step to mark the phase.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// One segment of a Piece's spin: for time seconds the per-frame speed moves from minSpeed to
/// maxSpeed along curve, as Piece.Update evaluates it.
/// </summary>
[System.Serializable]
public class PieceProperty
{
    public float minSpeed;
    public float maxSpeed;
    public float time;
    public AnimationCurve curve;
}


public class PieceManager : MonoBehaviour
{
    public GameObject fightAnimation;
    public GameObject defAnimation;

	public List<Piece> pieces = new List<Piece>();
    public Transform pieceRoot;

    public int currentStage { get; set; }
    /// <summary>
    /// Index into pieces. After the boss it equals pieceCount until ToNextPiece calls OnStageWin,
    /// and GetCurrentPiece returns null meanwhile.
    /// </summary>
    public int currentPiece { get; set; }
    /// <summary>
    /// Its InitAnimation runs each time a piece is shown, PlayAnimation in ShowBoomAnimation and
    /// DestoryBoom in OnOver.
    /// </summary>
    BoomAnimation boomAnimation = new BoomAnimation();

    public int pieceCount
    {
        get { return pieces.Count; }
    }

    /// <summary>
    /// Stops this object's AudioSource when the saved isplay flag is false.
    /// </summary>
    private void Start()
    {
        AudioSource audioSource = this.GetComponent<AudioSource>();
        if (!Global.Singleton.m_SaveManager.playerData.isplay)
        {
            audioSource.Stop();
        }
    }
    /// <summary>
    /// 游戏初始化
    /// </summary>
    /// <returns></returns>
    public bool Init()
    {
        // Must run before StartGame: LoadPiecePrefab parents pieces under pieceRoot and the boss
        // steps toggle the two instances made here. Returns false if no PieceRoot object exists.
        currentPiece = 0;
        fightAnimation = Resources.Load<GameObject>("Effect/ani_bossfight/ani_bossfight");
        fightAnimation = Instantiate(fightAnimation);
        defAnimation = Resources.Load<GameObject>("Effect/ani_bossdef/ani_bossdef");
        defAnimation = Instantiate(defAnimation);
        GameObject root = GameObject.Find("PieceRoot");
        if (root == null)
        {
            Debug.LogError("PieceRoot 未找到");
            return false;
        }
        pieceRoot = root.transform;
        return true;
    }

    /// <summary>
    /// 开始游戏
    /// 加载关卡并进入第一个靶
    /// </summary>
    public void StartGame()
    {
        // currentPiece is not reset here; Init or OnOver has to have set it to 0.
        currentStage = Global.Singleton.m_SaveManager.playerData.schedule;
        LoadPiecePrefab(currentStage);
        ToNextPiece();
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void OnOver()
    {
        // Resets the index and destroys every loaded piece, so a new StartGame loads the stage
        // from scratch.
        currentPiece = 0;
        boomAnimation.DestoryBoom();
        for (int i = 0; i < pieces.Count; i++)
        {
            Destroy(pieces[i].gameObject);
        }
        pieces.Clear();
    }


    public void OnPieceOver() 
    {
        // The last piece is the boss. Its defeat waits in the Wait state while the defeat
        // animation and the level score display play.
        if (currentPiece == pieceCount - 1)
        {
            //游戏通关
            Global.GameState = GAME_STATE.Wait;
            defAnimation.SetActive(true);
            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOSS_DEFEATED);
            EventManager.TriggerEvent(EVENT_TYPE.ShowLvScore);


            // After 4.6 s the scene is cleared and the level score is logged and zeroed. The index
            // then moves past the boss before any unlock screens open.
            DOVirtual.DelayedCall(4.6f, () =>
            {
                EventManager.TriggerEvent(EVENT_TYPE.DestroyObj);       //消除和移动物体
                defAnimation.SetActive(false);                                  //关闭动画
                Debug.LogError("--------------->" + Score.GetLvScore());
                Score.LvScoreClear();
                //是否解锁刀子
                

                Global.GameState = GAME_STATE.OnNextPiece;                      //游戏继续
                // currentPiece now equals pieceCount; the next ToNextPiece sees this and calls
                // OnStageWin.
                currentPiece++;
                // Runs before OnStageWin raises currentStage, so it looks for a weapon unlocked at
                // currentStage + 1.
                int? unlockedWeapon = CheckBossKnife();
                if (unlockedWeapon != null)
                {
                    Global.GameState = GAME_STATE.OnBossKnifeAnimation;
                    Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
                    Debug.Log("得到刀");
                    GameObject ani = UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery);
                    ani.SetActive(true);

                    UILottery display = ani.GetComponent<UILottery>();
                    display.ShowWeapon(0, unlockedWeapon.Value);
                }
                // The saved schedule is still the old stage here. Values 2, 4, 6, 8, 10 and 12
                // open the skill screen; it reuses the WeaponLottery menu and sets its state after
                // any weapon unlock above.
                switch (Global.Singleton.m_SaveManager.GetSchedule()+1)
                {
                    case 2: {
                            Debug.LogError("获得技能2");
                            Global.GameState = GAME_STATE.OnBossSkillAnimation;
                            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
                            GameObject skillani = UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery);
                            UILottery skillDisplay = skillani.GetComponent<UILottery>();
                            skillDisplay.gameObject.SetActive(true);
                            skillDisplay.ShowSkill();
                        }
                        break;
                    case 4: {
                            Debug.LogError("获得技能4");
                            Global.GameState = GAME_STATE.OnBossSkillAnimation;
                            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
                            GameObject skillani = UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery);
                            UILottery skillDisplay = skillani.GetComponent<UILottery>();
                            skillDisplay.gameObject.SetActive(true);
                            skillDisplay.ShowSkill();
                        }
                        break;
                    case 6:
                        {
                            Debug.LogError("获得技能6");
                            Global.GameState = GAME_STATE.OnBossSkillAnimation;
                            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
                            GameObject skillani = UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery);
                            UILottery skillDisplay = skillani.GetComponent<UILottery>();
                            skillDisplay.gameObject.SetActive(true);
                            skillDisplay.ShowSkill();
                        }
                        break;
                    case 8:
                        {
                            Debug.LogError("获得技能8");
                            Global.GameState = GAME_STATE.OnBossSkillAnimation;
                            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
                            GameObject skillani = UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery);
                            UILottery skillDisplay = skillani.GetComponent<UILottery>();
                            skillDisplay.gameObject.SetActive(true);
                            skillDisplay.ShowSkill();
                        }
                        break;
                    case 10:
                        {
                            Debug.LogError("获得技能10");
                            Global.GameState = GAME_STATE.OnBossSkillAnimation;
                            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
                            GameObject skillani = UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery);
                            UILottery skillDisplay = skillani.GetComponent<UILottery>();
                            skillDisplay.gameObject.SetActive(true);
                            skillDisplay.ShowSkill();
                        }
                        break;
                    case 12:
                        {
                            Debug.LogError("获得技能12");
                            Global.GameState = GAME_STATE.OnBossSkillAnimation;
                            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
                            GameObject skillani = UIPanelSwitch.instance.GetMenu(UITool.WeaponLottery);
                            UILottery skillDisplay = skillani.GetComponent<UILottery>();
                            skillDisplay.gameObject.SetActive(true);
                            skillDisplay.ShowSkill();
                        }
                        break;
                    }
            });

        }
        else
        {
            // An ordinary piece just moves the index on; the caller then uses ToNextPiece to show
            // the next one.
            Global.GameState = GAME_STATE.OnNextPiece;
            currentPiece++;
        }

    }

    /// <summary>
    /// 进入下一靶
    /// </summary>
    public void ToNextPiece()
    {
        // Does nothing until a stage has been loaded.
        if (pieces.Count == 0)
        {
            return;
        }
        // Hides the piece just finished. After the boss this is the last piece, which OnStageWin
        // is about to destroy.
        if (currentPiece > 0)
        {
            pieces[currentPiece - 1].gameObject.SetActive(false);
        }

        // The boss plays the fight intro first; after 1.767 s the same reset and show steps as the
        // else branch run.
        if (currentPiece == pieceCount - 1)
        {
            fightAnimation.SetActive(true);
            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOSS_FIGHT_CHALLENGE);
            Global.GameState = GAME_STATE.OnBossStartAnimation;
            DOVirtual.DelayedCall(1.767f, () =>
            {
                Debug.Log("继续");
                EventManager.TriggerEvent(EVENT_TYPE.OnChangePiece);
                fightAnimation.SetActive(false);
                Global.GameState = GAME_STATE.OnPieceAppearAnimation;
                Global.Singleton.m_GameManager.knifeManager.ReInit();                //刀数重置
                Global.Singleton.m_GameManager.skillManager.Distribute();            //技能的简易实现重置
                pieces[currentPiece].gameObject.SetActive(true);
                boomAnimation.InitAnimation();

            });
        }
        else
        {
            // Past the end: OnStageWin loads the next stage and sets currentPiece to 0, so the
            // lines below show that stage's first piece.
            if (currentPiece >= pieceCount)
            {
                OnStageWin();
            }
            EventManager.TriggerEvent(EVENT_TYPE.OnChangePiece);
            Global.GameState = GAME_STATE.OnPieceAppearAnimation;
            Global.Singleton.m_GameManager.knifeManager.ReInit();                //刀数重置
            Global.Singleton.m_GameManager.skillManager.Distribute();            //技能的简易实现重置

            pieces[currentPiece].gameObject.SetActive(true);
            boomAnimation.InitAnimation();
        }
    }

    /// <summary>
    /// 获取当前靶
    /// </summary>
    /// <returns></returns>
    public Piece GetCurrentPiece()
    {
        // Out-of-range indexes give null, for example between beating the boss and the next
        // ToNextPiece.
        if (currentPiece >= pieces.Count || currentPiece < 0)
        {
            return null;
        }
        return pieces[currentPiece];
    }


    /// <summary>
    /// 删除关卡预制体
    /// </summary>
    private void UnloadPiecePrefab()
    {
        for (int i = 0; i < pieces.Count; i++)
        {
            Destroy(pieces[i].gameObject);
        }
        pieces.Clear();
    }

    /// <summary>
    /// 加载关卡预制体
    /// </summary>
    /// <returns></returns>
    public bool LoadPiecePrefab(int index)
    {
        // Clears the old stage first. If a later load fails, the pieces already added stay in the
        // list.
        UnloadPiecePrefab();
        // Each list holds one randomly chosen name per slot, so every load can give a different
        // layout.
        List<string> pieceNames = GetPieceNames(index);
        List<string> targetNames = GetTargetNames(index);
        LevelConfig lc = Global.Singleton.m_ConfigManager.GetLevelConfig(index);
        for (int i = 0; i < pieceNames.Count; i++)
        {
            GameObject pie = Resources.Load<GameObject>("Piece/"+ pieceNames[i]);
            GameObject tarObj = Resources.Load<GameObject>("Target_Prefab/" + targetNames[i]);
            Target tar = tarObj != null ? tarObj.GetComponent<Target>() : null;
            // The piece prefab and a Target component on the target prefab must both exist, or
            // loading stops and returns false.
            if (pie == null || tar == null)
            {
                Debug.LogError("关卡 " + pieceNames[i] + " 未加载成功");
                return false;
            }
            
            // The Target's look is copied onto the Piece while it is inactive; its Start applies
            // sprite on first activation.
            GameObject pr = Instantiate(pie, pieceRoot);
            Piece p = pr.GetComponent<Piece>();

            //NewNanDu
            p.b3D = tar.b3D;
            p.sprite = tar.sprite;
            p.material_3D = tar.material_3D;
            p.particle_2D = tar.particle_2D;

            // Background and knife names come from the level config by the same slot index i.
            p.image_Background = Resources.Load<Sprite>("Background/" + lc.backgrounds[i]);
            p.originKnife = Resources.Load<Sprite>("Knife/use/" + lc.knifes[i]);

            // Kept inactive; ToNextPiece activates pieces one at a time.
            pr.SetActive(false);
            pieces.Add(pr.GetComponent<Piece>());
        }
        return true;
    }

    public void ShowBoomAnimation()
    {
        boomAnimation.PlayAnimation();
        Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.ENCOURAGEMENT);
    }

    public void OnStageWin()
    {
        Debug.Log("游戏获得胜利");
        // Moves to the next stage, reloads its pieces from index 0 and writes the new stage to the
        // save data before the interstitial ad call.
        currentStage++;
        currentPiece = 0;
        LoadPiecePrefab(currentStage);
        Global.Singleton.m_SaveManager.playerData.schedule = currentStage;
        Global.Singleton.m_SaveManager.SaveData();
        Global.Singleton.adManager.ShowInterstitialAd(string.Empty, false);
    }

    public List<string> GetPieceNames(int index)
    {
        LevelConfig levelconfig = Global.Singleton.m_ConfigManager.GetLevelConfig(index);
        List<string> answer = new List<string>();
        for (int i = 0; i < levelconfig.pieces.Count; i++)
        {

            string[] temp = levelconfig.pieces[i].Split(',');
            // A slot may list comma-separated choices: "a,b,c" picks one of three, since the int
            // Random.Range excludes its upper bound; a name without commas is always chosen.
            answer.Add(temp[Random.Range(0, temp.Length)]);
        }

        return answer;
    }
    public List<string> GetTargetNames(int index)
    {
        LevelConfig levelconfig = Global.Singleton.m_ConfigManager.GetLevelConfig(index);
        List<string> answer = new List<string>();
        for (int i = 0; i < levelconfig.targets.Count; i++)
        {
            string[] temp = levelconfig.targets[i].Split(',');
            answer.Add(temp[Random.Range(0, temp.Length)]);
        }

        return answer;
    }

    //实现boss后刀升级
    public int? CheckBossKnife()
    {
        // Returns the index of the first weapon config whose levelunlock equals currentStage + 1,
        // or null if there is none; with currentStage 0 it matches levelunlock 1.
        for (int i = 0; i < Global.Singleton.m_ConfigManager.weaponConfigs.Count; i++)
        {
            if (Global.Singleton.m_ConfigManager.weaponConfigs[i].levelunlock == currentStage + 1)
            {
                return i;
            }
        }
        return null;
    }
}
