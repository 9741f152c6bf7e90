/*
 * Holds knife skills built on two bases and a trail helper. Skill_Double splits a volley over two
 * knives, like the triple skill. Shadow, Giant, Small, Magic, Fire, Ice and Star each load their
 * effect objects once into static fields in the constructor. They attach those objects to the
 * current knife in OnReady and detach or hide them in OnSuccess or OnFail, so every instance of a
 * skill shares one scene copy. Magic and Fire act on knifeOnTarget by the angular gap to the
 * landing knife. Score and Gold are passive skills whose values come from the saved skill level.
 * skill_tuowei keeps a trail object below the transform it follows.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


/// <summary>
/// Two-knife version of the volley: the static count and flag are shared by both instances, and the
/// pair passes only when both knives hit.
/// </summary>
public class Skill_Double : IntervalSkill
{
    public Skill_Double()
    {
        id = 5;
        name = "穿刺";
        intervalLength = 8;
        combinLength = 16;
    }

    static List<GameObject> lineList = new List<GameObject>();
    static GameObject linePrefab = null;
    static int thisCount;
    static bool allSuccess;
    public override bool OnDistribute(List<Knife> knifes, int cursor)
    {

        Debug.LogError(cursor + "------------------------->" + knifes.Count);
        // There must be a knife at cursor + 1. With 4 knives, cursor 3 is refused and cursor 2
        // takes knives 2 and 3.
        if (cursor >= knifes.Count - 1)
        {
            return false;
        }
        // Both knives must have no interval skill, or neither is changed.
        bool c1 = knifes[cursor].GetIntervalSkillCount() == 0;
        bool c2 = knifes[cursor + 1].GetIntervalSkillCount() == 0;
        if (c1 && c2)
        {
            knifes[cursor].AddSkill(this);
            knifes[cursor + 1].AddSkill(new Skill_Double());
            return true;
        }
        return false;
    }


    public override bool OnInit()
    {
        //转移飞刀节点
        knifeManager = TSingleton<Global>.Singleton.m_GameManager.knifeManager;
        List<Knife> knifeList = knifeManager.knifeList;
        List<Knife> currentKnives = knifeManager.currentKnife;
        // i = 1..2 takes the last two entries of knifeList, so currentKnives[0] is the last knife.
        // The indices 0 and 1 used below assume currentKnives was empty before the loop.
        for (int i = 1; i <= 2; i++)
        {
            Knife k = knifeList[knifeList.Count - i];
            currentKnives.Add(k);


            for (int j = 0; j < k.skills.Count; j++)
            {
                k.skills[j].Init(k);
            }
        }
        Debug.LogError(knifeManager.currentKnife[0].gameObject.activeSelf + "  0   " + knifeManager.currentKnife[1].gameObject.activeSelf + "  1   ");

        currentKnives[0].transform.SetParent(knifeManager.knifeRoot[0]);
        currentKnives[0].gameObject.name = "sadiao";
        // Uses roots 0 and 1, while the triple skill uses 0, 2 and 3.
        currentKnives[1].transform.SetParent(knifeManager.knifeRoot[1]);

        // The prefab is loaded on first use and kept in the static field for later volleys.
        if (linePrefab == null)
        {

            linePrefab = Resources.Load<GameObject>("Animations/ani_daoline/ani_daoline");
        }
        lineList.Clear();

        float distance = 4.5f;
        // Only one guide line is made here: the point 4.5 units from pieceRoot toward
        // knifeRoot[1].
        Vector3 p2 = (knifeManager.knifeRoot[1].position - pieceManager.pieceRoot.position).normalized * distance +
                     pieceManager.pieceRoot.position;

        GameObject line2 = GameObject.Instantiate(linePrefab);
        line2.transform.position = p2;
        line2.transform.localEulerAngles = knife.CalLocalAngle(line2.transform.position - piece.transform.position);
        lineList.Add(line2);
        return false;
    }

    public override bool OnReady()
    {
        knifeManager.knifeList.Remove(knife);
        knife.transform.localPosition = Vector3.zero;
        knife.gameObject.SetActive(true);
        knife.transform.localEulerAngles = knife.CalLocalAngle(knife.transform.position - piece.transform.position);

        // Reset on every ready; the pair passes only when both knives hit.
        allSuccess = false;
        thisCount = 0;
        return false;
    }

    public override bool OnSuccess()
    {
        // The second hit sets the flag true. Any other count leaves it false.
        allSuccess = ++thisCount == 2;
        return true;
    }

    public override bool OnFail(Collider2D other)
    {

        knifeManager.RePushKnife();
        return true;
    }

    public override bool OnSettlement()
    {
        for (int i = 0; i < lineList.Count; i++)
        {
            UnityEngine.Object.Destroy(lineList[i]);
        }
        lineList.Clear();
        if (allSuccess)
        {
            Global.GameState = GAME_STATE.OnKnifeOver;
        }
        else
        {
            Global.GameState = GAME_STATE.OnResurrection;

        }
        EventManager.TriggerEvent(EVENT_TYPE.OnKnifeTipChange);
        return false;
    }
}

public class Skill_Shadow : IntervalSkill
{
    /// <summary>
    /// body, tuowei and xiaoshi become scene instances after the constructor runs. shangba and
    /// yingzi_0 stay loaded assets and are copied or assigned later.
    /// </summary>
    public static GameObject body;
    public static GameObject tuowei;
    public static GameObject xiaoshi;//消失
    static GameObject shangba;//伤疤
    static Sprite yingzi_0;
    private Sprite originSprite;
    public Skill_Shadow()
    {
        id = 3;
        name = "暗影刀";
        // shangba and yingzi_0 are loaded only inside this guard, so they are set the first time
        // the three instanced objects are null. xiaoshi is not hidden here.
        if (body == null || tuowei == null || xiaoshi == null)
        {
            body = Resources.Load<GameObject>("Skill/prefab/skill_yingzi_body");
            tuowei = Resources.Load<GameObject>("Skill/prefab/skill_yingzi_tuowei");
            xiaoshi = Resources.Load<GameObject>("Skill/prefab/skill_yingzi_xiaoshi");
            shangba = Resources.Load<GameObject>("Skill/prefab/skill_yingzi_sanqu_shangba");
            yingzi_0 = Resources.Load<Sprite>("Skill/prefab/yingzi_0");
            body = GameObject.Instantiate(body);
            tuowei = GameObject.Instantiate(tuowei);
            xiaoshi = GameObject.Instantiate(xiaoshi);
            body.SetActive(false);
            tuowei.SetActive(false);
        }
    }
    public override bool OnReady()
    {
        body.transform.SetParent(knife.transform);
        body.transform.localPosition = new Vector3(0f, 0f, 1f);
        body.SetActive(true);
        tuowei.GetComponent<skill_tuowei>().Init(knife.transform);
        tuowei.SetActive(true);
        SpriteRenderer spriteRenderer = knife.GetComponent<SpriteRenderer>();
        // The knife's own sprite is kept per instance so OnSuccess can put it back after showing
        // yingzi_0.
        originSprite = spriteRenderer.sprite;
        spriteRenderer.sprite = yingzi_0;
        return true;
    }
    public override bool OnSuccess()
    {
        piece.PlaceItem(knife);
        //装饰修正
        body.transform.SetParent(null);
        body.SetActive(false);
        // With Init(null) the trail stops following and stays where it is. It stays visible for 3
        // seconds before it is hidden.
        tuowei.GetComponent<skill_tuowei>().Init(null);
        DOVirtual.DelayedCall(3f, () =>
        {
            tuowei.SetActive(false);
        });
        // The scar copy is a child of the knife, moved 0.76 down and -1 on z, and destroyed after
        // 0.7 seconds.
        GameObject shangbaFx = GameObject.Instantiate(shangba, knife.transform);
        shangbaFx.transform.position += new Vector3(0f, -0.76f, -1f);
        shangbaFx.GetComponent<ParticleSystem>().Play();
        GameObject.Destroy(shangbaFx, 0.7f);
        SpriteRenderer spriteRenderer = knife.GetComponent<SpriteRenderer>();
        spriteRenderer.DOColor(Color.black, 0.3f);
        // The way back to white starts when the flash to black ends, as the sprite is swapped back.
        spriteRenderer.DOColor(Color.white, 0.4f).SetDelay(0.3f);
        // The sprite is put back at 0.3 seconds, when the black tween ends.
        DOVirtual.DelayedCall(0.3f, () =>
        {
            spriteRenderer.sprite = originSprite;
        });
        return true;
    }
    public override bool OnFail(Collider2D other)
    {
        //装饰修正
        body.transform.SetParent(null);
        body.SetActive(false);
        tuowei.GetComponent<skill_tuowei>().Init(null);
        DOVirtual.DelayedCall(3f, () =>
        {
            tuowei.SetActive(false);
        });

        //特效
        xiaoshi.transform.position = knife.transform.position;
        xiaoshi.GetComponent<ParticleSystem>().Play();
        GameObject.Destroy(knife.gameObject, 0.03f);
        knifeManager.currentKnife.Remove(knife);
        knifeManager.RePushKnife();
        knife.knifeState = KnifeState.SUCCESS;
        EventManager.TriggerEvent(EVENT_TYPE.OnKnifeTipChange);
        return false;
    }
}

public class Skill_Giant : IntervalSkill
{

    public Skill_Giant()
    {
        id = 7;
        name = "巨大化";
        // The particle is made once and kept in the static field, then shared by all Giant
        // instances.
        if (particle == null)
        {
            particle = Resources.Load<GameObject>("Skill/prefab/skill_fangda");
            particle = GameObject.Instantiate(particle);
            particle.SetActive(false);
        }
    }
    static GameObject particle;
    float coefficient = 1.5f;
    public override bool OnReady()
    {
        // Scales x and y by 1.5 and keeps z at 1.
        knife.transform.localScale = new Vector3(coefficient, coefficient, 1f);

        particle.SetActive(true);
        // Parenting, setting the offset and unparenting puts the particle 2 units on z from the
        // knife without it following the knife afterwards.
        particle.transform.SetParent(knife.transform);
        particle.transform.localPosition = new Vector3(0f, 0f, 2f);
        particle.transform.SetParent(null);
        return true;
    }

    public override bool OnShoot()
    {
        particle.SetActive(false);
        return true;
    }

    public override bool OnFail(Collider2D other)
    {
        // The collider that was hit must carry a Knife component, and that knife runs DefaultFail.
        other.GetComponent<Knife>().DefaultFail();
        return false;
    }
}
public class Skill_Small : IntervalSkill
{

    public Skill_Small()
    {
        id = 4;
        name = "缩小化";
        if (particle == null)
        {
            particle = Resources.Load<GameObject>("Skill/prefab/skill_suoxiao");
            particle = GameObject.Instantiate(particle);
            particle.SetActive(false);
        }
    }
    static GameObject particle;
    float coefficient = 0.5f;
    public override bool OnReady()
    {
        // Scales x and y by 0.5 and keeps z at 1.
        knife.transform.localScale = new Vector3(coefficient, coefficient, 1f);
        particle.SetActive(true);
        particle.transform.SetParent(knife.transform);
        particle.transform.localPosition = new Vector3(0f, 0f, 2f);
        // The collider height grows by 1 on each OnReady and is added to the current size. If this
        // runs twice on the same knife, it grows by 2.
        knife.GetComponent<BoxCollider2D>().size += new Vector2(0, 1);
        particle.transform.SetParent(null);
        return true;
    }

    public override bool OnShoot()
    {
        particle.SetActive(false);
        return true;
    }
}

public class Skill_Magic : IntervalSkill
{
    /// <summary>
    /// Half-width of the cone in degrees: knives on the target within 50° of this one turn into
    /// coins.
    /// </summary>
    public int coinAngle = 50;
    public Skill_Magic()
    {
        id = 8;
        name = "魔法刀";
        // As with the other skills, the static body and trail are made once and shared.
        if (body == null || tuowei == null || boom == null)
        {
            body = Resources.Load<GameObject>("Skill/prefab/skill_mofa_body");
            tuowei = Resources.Load<GameObject>("Skill/prefab/skill_mofa_tuowei");
            boom = Resources.Load<GameObject>("Skill/prefab/skill_mofa_xiaoshi");
            // boom and selfBoom are not instanced here. They stay prefabs and are copied each time
            // they are used.
            selfBoom = Resources.Load<GameObject>("Skill/prefab/skill_mofa_boom");
            body = GameObject.Instantiate(body);
            tuowei = GameObject.Instantiate(tuowei);
            body.SetActive(false);
            tuowei.SetActive(false);
        }
    }

    public static GameObject body;
    public static GameObject tuowei;
    public static GameObject boom;
    private static GameObject selfBoom;

    public override bool OnReady()
    {
        body.transform.SetParent(knife.transform);
        body.transform.localPosition = new Vector3(0f, 0f, 2f);
        body.SetActive(true);
        tuowei.GetComponent<skill_tuowei>().Init(knife.transform);
        tuowei.SetActive(true);
        return false;
    }

    public override bool OnSuccess()
    {
        body.transform.SetParent(null);
        body.SetActive(false);
        tuowei.GetComponent<skill_tuowei>().Init(null);
        DOVirtual.DelayedCall(3f, () =>
        {
            tuowei.SetActive(false);
        });
        piece.PlaceItem(knife);
        // The burst copy is a child of the landed knife, moved -8 on z, and destroyed after 5
        // seconds.
        GameObject boomSelf = GameObject.Instantiate(selfBoom, knife.transform);
        boomSelf.transform.position += new Vector3(0f, 0f, -8f);
        boomSelf.GetComponent<ParticleSystem>().Play();
        GameObject.Destroy(boomSelf, 5f);


        Magic();
        return true;
    }

    public override bool OnFail(Collider2D other)
    {
        //装饰修正
        body.transform.SetParent(null);
        body.SetActive(false);
        tuowei.GetComponent<skill_tuowei>().Init(null);
        DOVirtual.DelayedCall(3f, () =>
        {
            tuowei.SetActive(false);
        });

        return true;
    }
    /// <summary>
    /// 变硬币
    /// </summary>
    void Magic()
    {
        List<Knife> knivesOnTarget = knifeManager.knifeOnTarget;
        // Iterates backwards because matches are removed with RemoveAt while the loop runs.
        for (int i = knivesOnTarget.Count - 1; i >= 0; i--)
        {
            // The gap is folded into 0–180. For example, angles 350 and 10 give 340, which folds
            // to 20, so that knife is under 50 and becomes a coin.
            float angleGap = Mathf.Abs(knife.angle - knivesOnTarget[i].angle);
            if (angleGap > 180f)
            {
                angleGap = 360f - angleGap;
            }
            if (angleGap < coinAngle)
            {
                // The coin takes the old knife's position. Its rotation is copied after PlaceItem,
                // which then holds the coin.
                Coin coin = GameObject.Instantiate(Gold.coinPrefab).GetComponent<Coin>();
                coin.transform.position = knivesOnTarget[i].transform.position;

                piece.PlaceItem(coin, 0.4f);
                coin.transform.localEulerAngles = knivesOnTarget[i].transform.localEulerAngles;

                //爆炸
                GameObject boomX = GameObject.Instantiate(boom, coin.transform);
                boomX.transform.position = knivesOnTarget[i].transform.position + new Vector3(0f, 0f, -2f);
                boomX.GetComponent<ParticleSystem>().Play();
                GameObject.Destroy(boomX, 5);
                // The knife object is destroyed and its entry removed, so the lower indices stay
                // valid for the rest of the loop.
                GameObject.Destroy(knivesOnTarget[i].gameObject);
                knivesOnTarget.RemoveAt(i);
            }
        }
    }
}


public class skill_tuowei : MonoBehaviour
{
    /// <summary>
    /// When follow is null, Update leaves the trail where it is.
    /// </summary>
    private Transform follow;

    public void Init(Transform knife)
    {
        follow = knife;
        // Calling Update at once snaps the trail to the new target in the same frame, without
        // waiting for the next frame.
        Update();
    }

    private void Update()
    {
        if (follow != null)
        {
            transform.position = follow.position;
            // The -1.9 y shift is applied in local space after the world position is set, so it is
            // a world offset only when the trail has no parent.
            transform.localPosition += new Vector3(0f, -1.9f, 0f);
        }
    }
}

public class Skill_Fire : IntervalSkill
{
    public Skill_Fire()
    {
        id = 1;
        name = "火焰刀";
        if (body == null || tuowei == null || boom == null)
        {
            body = Resources.Load<GameObject>("Skill/prefab/skill_fire_body");
            tuowei = Resources.Load<GameObject>("Skill/prefab/skill_fire_tuowei");
            boom = Resources.Load<GameObject>("Skill/prefab/skill_fire_boom");
            body = GameObject.Instantiate(body);
            tuowei = GameObject.Instantiate(tuowei);
            body.SetActive(false);
            tuowei.SetActive(false);
        }
    }

    public static GameObject body;
    public static GameObject tuowei;
    public static GameObject boom;
    /// <summary>
    /// Knives on the target within 60° of this knife are made to fail.
    /// </summary>
    float fireAngle = 60;
    public override bool OnReady()
    {
        body.transform.SetParent(knife.transform);
        body.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        body.SetActive(true);
        tuowei.GetComponent<skill_tuowei>().Init(knife.transform);
        tuowei.SetActive(true);
        return false;
    }

    public override bool OnSuccess()
    {
        body.transform.SetParent(null);
        body.SetActive(false);
        tuowei.GetComponent<skill_tuowei>().Init(null);
        DOVirtual.DelayedCall(3f, () =>
        {
            tuowei.SetActive(false);
        });
        //爆炸
        GameObject boomX = GameObject.Instantiate(boom, knife.transform);
        boomX.transform.position += new Vector3(0f, 0f, -8f);
        boomX.GetComponent<ParticleSystem>().Play();
        GameObject.Destroy(boomX, 1f);

        piece.PlaceItem(knife);
        RemoveKnife();
        return true;
    }

    public override bool OnFail(Collider2D other)
    {
        //装饰修正
        body.transform.SetParent(null);
        body.SetActive(false);
        // On a failed throw the trail is hidden at once, while OnSuccess keeps it for 3 seconds.
        tuowei.SetActive(false);
        return true;
    }

    /// <summary>
    /// 消除刀
    /// </summary>
    void RemoveKnife()
    {
        // Works backwards over knifeOnTarget and calls DefaultFail on each knife within 60°. For
        // example, angles 100 and 150 give a gap of 50, so that knife is hit; 10 and 300 give 290,
        // which folds to 70, so it is spared.
        for (int i = knifeManager.knifeOnTarget.Count - 1; i >= 0; i--)
        {
            float angleGap = Mathf.Abs(knife.angle - knifeManager.knifeOnTarget[i].angle);
            if (angleGap > 180f)
            {
                angleGap = 360f - angleGap;
            }
            if (angleGap < fireAngle)
            {
                knifeManager.knifeOnTarget[i].DefaultFail();
            }
        }
    }
}

public class Skill_Ice : IntervalSkill
{
    public Skill_Ice()
    {
        id = 2;
        name = "冰冻刀";
        if (snow == null)
        {
            // The snow screen is made once and kept static, so all Ice instances share it.
            snow = Resources.Load<GameObject>("Skill/prefab/skill_snowscreen");
            snow = GameObject.Instantiate(snow);
            snow.SetActive(false);
        }
    }

    static GameObject snow;
    static GameObject snow_bg;
    public override bool OnReady()
    {
        // The background is found by name under MainCanvas on the first OnReady, so MainCanvas
        // must exist by then.
        if (snow_bg == null)
        {
            var mainCanvas = GameObject.Find("MainCanvas");
            snow_bg = TransformHelper.FindChild(mainCanvas.transform, "skill_snow_bg").gameObject;
        }

        snow.SetActive(true);
        snow_bg.SetActive(true);
        // Halves the piece's speed while the knife is in the air. Both OnSuccess and OnFail set it
        // back to 1.
        piece.speedCoefficient = 0.5f;
        return true;
    }

    public override bool OnSuccess()
    {
        snow.SetActive(false);
        snow_bg.SetActive(false);
        piece.speedCoefficient = 1f;

        return true;
    }

    public override bool OnFail(Collider2D other)
    {
        snow.SetActive(false);
        snow_bg.SetActive(false);
        piece.speedCoefficient = 1f;
        return true;
    }
}

/// <summary>
/// An empty singleton with no members of its own.
/// </summary>
public class SkillAccessor : TSingleton<SkillAccessor>
{
}

/// <summary>
/// 得分技能
/// </summary>
public class Skill_Score : PassiveSkill
{
    public float interval = 90f;
    public int scoreUp = 1000;
    public int doubleScoreUp = 4000;
    public Skill_Score()
    {
        id = 11;
        name = "得分";
        // Saved levels start at 1, so level 1 reads param1[0]. The config value replaces the 90°
        // default interval.
        int lv = TSingleton<Global>.Singleton.m_SaveManager.playerData.skillLevel[id] - 1;
        interval = TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs[id].param1[lv];
        Debug.Log("得分技能等级：" + (lv + 1) + "   得分间隔角度：" + interval);
    }

    public override bool OnSuccess()
    {
        AddScore();
        return true;
    }

    void AddScore()
    {
        bool neighbourOnPositiveSide = false;
        bool neighbourOnNegativeSide = false;
        //计算平台刀之间的距离
        knife.transform.SetParent(piece.transform);
        knife.transform.position = knife.CalLocalPos(knife.transform.position - piece.transform.position);
        Vector3 angle = knife.CalLocalAngle(knife.transform.localPosition);
        //修正计算角度
        float theAngle = angle.z > 180 ? (180 - (angle.z - 180) + 180) : (180 - angle.z);
        for (int i = 0; i < knifeManager.knifeOnTarget.Count; i++)
        {
            // The difference is then wrapped into −180..180. For example, 350 − 10 = 340 becomes
            // −20, and 10 − 350 = −340 becomes 20.
            float distance = knifeManager.knifeOnTarget[i].angle - theAngle;
            // A gap under 1° is taken as the knife itself, so a knife at the same angle is skipped
            // too.
            if (Mathf.Abs(distance) < 1f)//过滤自己
            {
                continue;
            }

            if (distance > 180)
            {
                distance = -(360 - distance);
            }

            if (distance < -180)
            {
                distance = 360 + distance;
            }

            // A neighbour counts only if it lies strictly within interval degrees on one side.
            // With interval 90, distance 30 marks the positive side and distance −120 marks
            // neither.
            if (distance < interval && distance > 0f)
            {
                neighbourOnPositiveSide = true;
            }
            else if (distance > -interval && distance < 0f)
            {
                neighbourOnNegativeSide = true;
            }
        }
        // Neighbours on both sides give doubleScoreUp (4000 by default), one side gives scoreUp
        // (1000), and none gives nothing.
        if (neighbourOnPositiveSide && neighbourOnNegativeSide)
        {
            Score.AddScore(doubleScoreUp);
            Score.LvScore(doubleScoreUp);
            EventManager.TriggerEvent(EVENT_TYPE.OnScoreChangeTextAnimation, doubleScoreUp);
        }
        else if (neighbourOnPositiveSide || neighbourOnNegativeSide)
        {
            Score.AddScore(scoreUp);
            Score.LvScore(scoreUp);
            EventManager.TriggerEvent(EVENT_TYPE.OnScoreChangeTextAnimation, scoreUp);
        }
    }
}


public class Skill_Gold : PassiveSkill
{
    public float probability;
    int coinAmount = 1;
    public Skill_Gold()
    {
        id = 12;
        name = "金币";
        // As with Score, saved level 1 reads param1[0]. The value is used as a percentage chance.
        int lv = TSingleton<Global>.Singleton.m_SaveManager.playerData.skillLevel[id] - 1;
        probability = TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs[id].param1[lv];
        Debug.Log("金币技能等级：" + (lv + 1) + "   金币获取概率：" + probability);
    }

    public override bool OnSuccess()
    {
        GetGold();
        return true;
    }
    void GetGold()
    {
        // The roll is a float in 0–100. For example, with probability 25, a roll of 24.9 pays out
        // and 25.0 does not.
        var roll = Random.Range(0f, 100f);
        if (roll < probability)
        {
            // On a win, one coin is added, the knife is placed on the piece, and OnHitCoin is
            // raised with the knife's position.
            TSingleton<Global>.Singleton.m_SaveManager.ChangeCoin(coinAmount);
            piece.PlaceItem(knife);
            EventManager.TriggerEvent(EVENT_TYPE.OnHitCoin, knife.transform.position);
        }
    }
}

public class Skill_Star : IntervalSkill
{
    static GameObject body;
    static GameObject tuowei;

    public Skill_Star()
    {
        id = 10;
        name = "星星刀";
        if (body == null || tuowei == null)
        {
            body = Resources.Load<GameObject>("Skill/prefab/skill_xing_body");
            tuowei = Resources.Load<GameObject>("Skill/prefab/skill_xing_tuowei");
            body = GameObject.Instantiate(body);
            tuowei = GameObject.Instantiate(tuowei);
            body.SetActive(false);
            tuowei.SetActive(false);
        }
    }

    /// <summary>
    /// Not read anywhere.
    /// </summary>
    RangeInt ri = new RangeInt(10, 80);

    public override bool OnReady()
    {
        body.transform.SetParent(knife.transform);
        body.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        body.SetActive(true);
        tuowei.GetComponent<skill_tuowei>().Init(knife.transform);
        tuowei.SetActive(true);
        return false;
    }

    public override bool OnSuccess()
    {
        body.transform.SetParent(null);
        body.SetActive(false);
        tuowei.GetComponent<skill_tuowei>().Init(null);
        DOVirtual.DelayedCall(3f, () =>
        {
            tuowei.SetActive(false);
        });
        return true;
    }

    public override bool OnFail(Collider2D other)
    {
        //装饰修正
        body.transform.SetParent(null);
        body.SetActive(false);
        tuowei.SetActive(false);
        return true;
    }
    public override bool OnSettlement()
    {
        // Only SUCCESS and FAIL change the game state. In any other state the tip event still
        // fires.
        if (knifeManager.knifeSettlement.knifeState == KnifeState.SUCCESS)
        {
            Global.GameState = GAME_STATE.OnKnifeOver;
            // The state is set before the knife is swapped for a star.
            BecomeStar();
        }
        else if (knifeManager.knifeSettlement.knifeState == KnifeState.FAIL)
        {
            Global.GameState = GAME_STATE.OnResurrection;
        }
        EventManager.TriggerEvent(EVENT_TYPE.OnKnifeTipChange);
        return false;
    }

    void BecomeStar()
    {
        // The star takes the knife's position and is placed on the piece. Its local rotation is
        // set to the negated knife angles after PlaceItem.
        Star star = GameObject.Instantiate(Score.starPrefab).GetComponent<Star>();
        star.transform.position = knife.transform.position;
        piece.PlaceItem(star, 0.4f);
        star.transform.localEulerAngles = -knife.transform.localEulerAngles;
        // The knife is taken out of knifeOnTarget before it is destroyed, so the later angle
        // checks by Magic, Fire and Score do not see it.
        knifeManager.knifeOnTarget.Remove(knife);
        GameObject.Destroy(knife.gameObject);
    }
}
