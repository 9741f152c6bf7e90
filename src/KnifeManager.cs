/*
 * Runs the knife lifecycle for the current piece. Init finds the launch roots. ReInit loads the
 * equipped prefab, fills the knifeList queue and places the piece's preset knives in
 * knifeOnTarget. NextKnife moves the queue's last knife into currentKnife, through DefaultInit
 * unless a skill's OnInit returns false. OnClick shoots it, and Settlement reads its state to pick
 * the next Global.GameState. knifePrefab is static, so all instances share it, and only InitWeapon
 * sets it.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using System;
using DG.Tweening;

public class KnifeManager
{
    /// <summary>
    /// Reads piece, so it only works between ReInit and OnOver, which sets piece to null.
    /// </summary>
    public int totalKnifeCount                              //  总的武器数量
    {
        get
        {
            return piece.KnifesCount;
        }
    }

    public int currentKnifeCount                       // 剩余武器的数量
    { get { return knifeList.Count; } }


    static GameObject knifePrefab;                       // 武器预制体

    public List<Knife> knifeList = new List<Knife>();   // 待使用的武器

    /// <summary>
    /// A copy of the knife about to be launched, made in NextKnife and used up by RepushBinKnife.
    /// </summary>
    Knife recycleKnife;                                 // 进入下一个阶段消失的武器
    int recycleCount;                                    // 进入下一个阶段消失的 武器的数量

    public List<Knife> currentKnife = new List<Knife>();// 当前可以用的武器
    public List<Knife> knifeOnTarget = new List<Knife>();// 在靶子上面的武器
    public GameObject knifeEffects { get; private set; }// 预备技能特效

    /// <summary>
    /// Slots: 0 origin (launch point and parent of the start-screen knife), 1 up, 2 left, 3 right,
    /// 4 NotUseRoot. FindKnifeRoot fills them.
    /// </summary>
    public Transform[] knifeRoot = new Transform[5];    // 刀的发出位置

    public Knife knifeSettlement;                       // 进行结算的武器

    Piece piece;

    public Knife startScreenKnife;                      // 开始菜单时 显示的武器

    public bool Init()
    {
        if (!FindKnifeRoot())
            return false;

        return true;
    }


    public void ReInit()
    {
        // Order matters here. piece is fetched first because the loops below read it, and the old
        // knives are destroyed before InitWeapon swaps the prefab.
        piece = TSingleton<Global>.Singleton.m_GameManager.pieceManager.GetCurrentPiece();

        ClearAllKnife();
        InitWeapon();

        for (int i = 0; i < piece.KnifesCount; i++)
        {
            Knife knife = GameObject.Instantiate(knifePrefab).GetComponent<Knife>();
            knife.InitForNotUse();

            knifeList.Add(knife);
        }
        // NextKnife takes from the end, so reversing makes the first-created knife the first
        // launched: created A, B, C becomes C, B, A, and A goes first.
        knifeList.Reverse();

        // These are the piece's preset knives, each drawn with the piece's originKnife sprite.
        for (int i = 0; i < piece.knifesAngle.Length; i++)
        {
            AddKnifeOnTarget(piece.knifesAngle[i], piece.originKnife);
        }
    }

    public void OnOver()
    {
        for (int i = 0; i < knifeList.Count; i++)
        {
            UnityEngine.Object.Destroy(knifeList[i].gameObject);
        }

        for (int i = 0; i < currentKnife.Count; i++)
        {
            UnityEngine.Object.Destroy(currentKnife[i].gameObject);
        }

        for (int i = 0; i < knifeOnTarget.Count; i++)
        {
            UnityEngine.Object.Destroy(knifeOnTarget[i].gameObject);
        }
        knifeList.Clear();
        currentKnife.Clear();
        knifeOnTarget.Clear();
        piece = null;

        // This also catches active objects tagged Knife that are not held in the three lists.
        GameObject[] taggedKnives = GameObject.FindGameObjectsWithTag("Knife");
        for (int i = 0; i < taggedKnives.Length; i++)
        {
            GameObject.Destroy(taggedKnives[i]);
        }
    }

    public bool CheckKnifeProcess()
    {
        // True once no knife is waiting to be shot.
        return currentKnife.Count == 0;
    }

    public void RePushKnife()
    {
        Knife knife = GameObject.Instantiate(knifePrefab).GetComponent<Knife>();
        knife.InitForNotUse();

        // Added at the end, so this is the next knife NextKnife takes.
        knifeList.Add(knife);
    }
    public void RePushKnife(Knife knife)
    {
        knife.InitForNotUse();

        knifeList.Add(knife);
    }

    /// <summary>
    /// 进入结算状态
    /// </summary>
    public void Settlement()
    {
        if (knifeSettlement == null)
            return;

        if (knifeSettlement.skills == null || knifeSettlement.skills.Count == 0)  // 没有技能所以直接结算
        {
            DefaultSettlement();
            return;
        }

        bool runDefault = true;      // 是否允许执行默认的Init
        for (int i = 0; i < knifeSettlement.skills.Count; i++)
        {
            // &= does not short-circuit, so every skill's OnSettlement runs, even after one has
            // returned false.
            runDefault &= knifeSettlement.skills[i].OnSettlement();
        }

        // 如果技能全部都返回true 就执行默认的 否则交给技能 自己处理做什么
        if (runDefault)
        {
            DefaultSettlement();
        }
    }

    void DefaultSettlement()
    {
        // SUCCESS plays the hit sound and moves to OnKnifeOver, and FAIL moves to OnResurrection.
        // Any other state only logs an error. The tip event below fires in every case.
        if (knifeSettlement.knifeState == KnifeState.SUCCESS)          // 武器插到靶子上了 下一个阶段
        {
            TSingleton<Global>.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.HIT);
            Global.GameState = GAME_STATE.OnKnifeOver;
        }
        else if (knifeSettlement.knifeState == KnifeState.FAIL)              // 复活
        {
            Global.GameState = GAME_STATE.OnResurrection;
        }
        else
        {
            Debug.LogError("结算错误");
        }

        // 派发事件通知 刀状态改变 默认样式
        EventManager.TriggerEvent(EVENT_TYPE.OnKnifeTipChange);
    }

    /// <summary>
    /// 进入 下一个发刀环节
    /// </summary>
    public void NextKnife()
    {
        // 派发事件通知 刀状态改变 用于设置提示小红窗
        EventManager.TriggerEvent(EVENT_TYPE.OnKnifeTipChange);

        // The tip event above fires even when the queue is empty. In that case the piece ends and
        // no recycle copy is made.
        if (knifeList.Count == 0)  // 武器发完 进入结算画面
        {
            Global.GameState = GAME_STATE.OnPieceOver;
            return;
        }

        bool runDefault = true;                      // 是否允许执行默认的 接下来的动作

        // The copy is taken before DefaultInit removes the last knife, so it still has that
        // knife's skills. A copy that RepushBinKnife did not take goes.
        if (recycleKnife != null)
            GameObject.Destroy(recycleKnife.gameObject);
        recycleKnife = GameObject.Instantiate(knifeList[knifeList.Count - 1].gameObject).GetComponent<Knife>();
        for (int i = 0; i < knifeList[knifeList.Count - 1].skills.Count; i++)                  // 从KnifeList中取出发射刀的技能们
        {
            // As in Settlement, every OnInit runs. A single false skips DefaultInit and leaves the
            // launch to the skill.
            runDefault &= knifeList[knifeList.Count - 1].skills[i].OnInit();
        }

        if (runDefault)  // 交给 系统自动处理
        {
            DefaultInit();
        }

        // Counts what is still queued after DefaultInit took one: with 5 queued, this stores 4,
        // and RepushBinKnife later pushes that many.
        recycleCount = currentKnifeCount;
        for (int i = 0; i < currentKnife.Count; i++)
        {
            // Each current knife is readied before the state goes back to OnGame.
            currentKnife[i].Ready();
        }

        Global.GameState = GAME_STATE.OnGame;                 // 展示完技能 重制为 Game状态
    }
    
    public void RepushBinKnife()
    {
        // Needs recycleKnife, which only NextKnife sets; this method clears it again. The first
        // push takes the copy itself, each further push a copy of it.
        for (int i = 0; i < recycleCount; i++)
        {
            // With recycleCount 3, this pushes the stored copy and then two new copies of it. Each
            // is reset by InitForNotUse and added to the end of the queue.
            RePushKnife(i == 0 ? recycleKnife : GameObject.Instantiate(recycleKnife.gameObject).GetComponent<Knife>());
        }
        recycleKnife = null;
    }

    void DefaultInit()
    {
        // Expects currentKnife to be empty on entry, so that index 0 below is the knife just
        // added.
        currentKnife.Add(knifeList[knifeList.Count - 1]);

        Knife tempknife = currentKnife[0];

        knifeList.RemoveAt(knifeList.Count - 1);
        // The skills' Init calls come only after the knife sits centred at the origin root and is
        // active.
        tempknife.transform.SetParent(knifeRoot[0]);
        tempknife.transform.localPosition = Vector3.zero;
        tempknife.gameObject.SetActive(true);

        for (int i = 0; i < tempknife.skills.Count; i++)
        {
            tempknife.skills[i].Init(tempknife);
        }
    }

    public void OnClick()
    {
        for (int i = 0; i < currentKnife.Count; i++)
        {
            // One click shoots every knife in currentKnife.
            currentKnife[i].Shoot();
        }

        TSingleton<Global>.Singleton.m_SocialAndStats.OnFirstEvent("First_FlyKnife");
    }

    /// <summary>
    /// Destroys and empties all three lists. startScreenKnife and recycleKnife are left alone.
    /// </summary>
    void ClearAllKnife()
    {
        for (int i = 0; i < knifeOnTarget.Count; i++)
        {
            UnityEngine.Object.Destroy(knifeOnTarget[i].gameObject);
        }
        knifeOnTarget.Clear();

        for (int i = 0; i < knifeList.Count; i++)
        {
            UnityEngine.Object.Destroy(knifeList[i].gameObject);
        }
        knifeList.Clear();

        for (int i = 0; i < currentKnife.Count; i++)
        {
            UnityEngine.Object.Destroy(currentKnife[i].gameObject);
        }
        currentKnife.Clear();
    }

    public void AddKnifeOnTarget(float angle, Sprite sprite = null)
    {
        Knife knife = GameObject.Instantiate(knifePrefab).GetComponent<Knife>();
        knife.bTarget = true;
        knife.InitForOnTarget(angle);
        // The sprite is only replaced when one is passed; otherwise the prefab's sprite stays.
        if (sprite != null)
        {
            knife.GetComponent<SpriteRenderer>().sprite = sprite;
        }

        knifeOnTarget.Add(knife);
    }

    public Knife AddKnifeOnTarget(Vector3 pos)
    {
        Knife knife = GameObject.Instantiate(knifePrefab).GetComponent<Knife>();
        knife.bTarget = true;
        knife.InitForOnTarget(pos);

        knifeOnTarget.Add(knife);
        // Returns the knife just added.
        return knifeOnTarget[knifeOnTarget.Count - 1];
    }

    public void InitWeapon()
    {
        int index = TSingleton<Global>.Singleton.m_SaveManager.GetWeaponEquiped();
        // The path is Knife/prefab/ plus the prefab name from the weapon config at the equipped
        // index.
        string knifeName = "Knife/prefab/" + TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[index].prefab;
        knifePrefab = Resources.Load<GameObject>(knifeName);

        // A failed load only logs an error. knifePrefab stays null, and the later Instantiate
        // calls depend on it.
        if (knifePrefab == null)
        {
            Debug.LogError("加载 Knife Prefab 失败");
        }
    }

    bool FindKnifeRoot()
    {
        bool anyRootMissing = false;
        for (int i = 0; i < knifeRoot.Length; i++)
        {
            if (knifeRoot[i] == null)
                anyRootMissing = true;
        }

        // The lookup is skipped once all five slots are set.
        if (!anyRootMissing)
            return true;

        Transform tempRoot = GameObject.Find("KnifeRoot").transform;
        knifeRoot[0] = tempRoot.Find("KnifeRootOrigin");
        knifeRoot[1] = tempRoot.Find("KnifeRootUp");
        knifeRoot[2] = tempRoot.Find("KnifeRootLeft");
        knifeRoot[3] = tempRoot.Find("KnifeRootRight");
        knifeRoot[4] = tempRoot.Find("NotUseRoot");

        // knifeEffects is only assigned on this lookup path.
        knifeEffects = tempRoot.Find("skill_ready").gameObject;

        // Only the four launch roots (0 to 3) are checked, so a missing NotUseRoot does not make
        // this fail.
        for (int i = 0; i < 4; ++i)
        {
            if (knifeRoot[i] == null)
            {
                Debug.Log("刀的发射点寻找失败");
                return false;
            }
        }
        return true;
    }

    public void CreateStartScreenKnife()
    {
        InitWeapon();
        // Loads a second time if the first load left knifePrefab null.
        if (knifePrefab == null)
        {
            Debug.LogWarning("No knifePrefab");
            InitWeapon();
        }
        FindKnifeRoot();
        startScreenKnife = GameObject.Instantiate(knifePrefab, knifeRoot[0]).GetComponent<Knife>();
        // Spawns 4.1 units above the origin root. startPos keeps that world position because the
        // idle tween moves on world Y relative to it.
        startScreenKnife.transform.localPosition = new Vector3(0, 4.1f, 0);
        startScreenKnife.startPos = startScreenKnife.transform.position;
        KnifeIdleAnimation.PlayIdleAnimation(startScreenKnife, 0f);
    }

    public void ClearStartScreenKnife()
    {
        if (startScreenKnife.sequence != null)
        {
            // Killing the sequence stops its OnComplete from restarting the loop.
            startScreenKnife.sequence.Kill();
        }

        if (knifeRoot[0] == null)
        {
            return;
        }

        // Destroy waits until the end of the frame, so childCount does not shrink during this
        // loop. Every child of the origin root goes, including any knife DefaultInit placed there.
        for (int i = 0; i < knifeRoot[0].childCount; i++)
        {
            if (knifeRoot[0].GetChild(i).gameObject != null)
            {
                UnityEngine.Object.Destroy(knifeRoot[0].GetChild(i).gameObject);
            }
        }
    }

    public bool ExistScreenKnife()
    {
        // Counts any child of the origin root. Children destroyed this frame still count until the
        // frame ends.
        if (knifeRoot[0].childCount == 0)
            return false;

        return true;
    }

    public void KnifeFlyAnimation()
    {
        float knifeFlyAnimationTimer = 0.6f;

        foreach (Knife knife in knifeOnTarget)
        {
            // Moves the knife up one level in the hierarchy, so it stops following its current
            // parent.
            knife.transform.SetParent(knife.transform.parent.parent);

            var rigidbody = knife.GetComponent<Rigidbody2D>();
            rigidbody.gravityScale = 5;
            // Integer Random.Range excludes its max. The horizontal impulse is 6..9 or -10..-7,
            // each side with 50 in 100 odds, and the vertical impulse is 20..29.
            rigidbody.AddForce(new Vector2(UnityEngine.Random.Range(0, 100) >= 50 ?
                UnityEngine.Random.Range(6, 10) :
                UnityEngine.Random.Range(-10, -6),
                UnityEngine.Random.Range(20, 30)), ForceMode2D.Impulse);

            // Spins 180..719 degrees either way over 1.8 s (0.6 × 3). FastBeyond360 allows turns
            // past a full circle.
            knife.transform.DOBlendableRotateBy(new Vector3(0, 0, UnityEngine.Random.Range(0, 100) >= 50 ? UnityEngine.Random.Range(180, 720) : -UnityEngine.Random.Range(180, 720)),
                knifeFlyAnimationTimer * 3, RotateMode.FastBeyond360);
        }
    }
}
