/*
 * Runs one knife through its whole life: hidden in the pool, readied with a fade-in slide, shot
 * with a physics force, then settled on its first trigger contact. Each attached skill gets a hook
 * at every stage, and the default behaviour runs only when every hook returns true. A hit on the
 * piece records the knife in the shared KnifeManager lists, adds score and checks for near-angle
 * Perfect events. A hit on a stuck knife spins this knife away and destroys it. The
 * InitForOnTarget overloads place already-stuck knives on the piece's rim, with the blade pointing
 * at the center and the angle measured clockwise from the top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

public class Knife : Item, IComparable<Knife>
{

    /// <summary>
    /// Scale of the single force DefaultShoot applies along the knife's up direction.
    /// </summary>
    public float Speed = 5000;
    private KnifeManager knifeManager;//刀管理器

    [HideInInspector]
    public Piece piece; //当前圆盘

    public bool bTarget;//是否射中

    //子弹特效
    private Coroutine appearAnimation;

    [HideInInspector]
    public KnifeState knifeState;//子弹当前状态

    [HideInInspector]
    public DG.Tweening.Sequence sequence;
    [HideInInspector]
    public Vector3 startPos;


    /// <summary>
    /// Prefab caches shared by every knife, loaded on first use in PlayMuXie.
    /// </summary>
    private static GameObject muXie;
    private static GameObject muXie_more;

    //技能相关
    public List<Skill> skills = new List<Skill>();
    // Use this for initialization
    void Awake()
    {
        knifeManager = Global.Singleton.m_GameManager.knifeManager;
    }

    private void OnDisable()
    {
        // knifeEffects is one object owned by the manager, so disabling any knife hides it.
        if (knifeManager.knifeEffects!=null)
        {
            knifeManager.knifeEffects.SetActive(false);
        }
    }

    //所有情况都需要调用的初始化
    void InitForAll()
    {
        piece = Global.Singleton.m_GameManager.pieceManager.GetCurrentPiece();
    }

    //初始化为未发射
    public void InitForNotUse()
    {
        InitForAll();
        gameObject.SetActive(false);

        // Parks the unused knife under the manager's fifth root at its origin.
        transform.SetParent(knifeManager.knifeRoot[4]);
        transform.localPosition = Vector3.zero;
    }
    //初始化为射中
    public void InitForOnTarget(float ang)
    {
        knifeState = KnifeState.SUCCESS;
        InitForAll();

        BoxCollider2D collider = GetComponent<BoxCollider2D>();
        collider.isTrigger = true;

        // Shifts the offset relative to its current value, so each call moves it another 0.8 down.
        collider.offset = new Vector2(collider.offset.x, collider.offset.y - 0.8f);

        // Folds the angle into the positive range, e.g. -30 gives 330 and 400 gives 40.
        ang = ang % 360 + (ang >= 0 ? 0 : 360);

        transform.SetParent(piece.transform);
        // Angle 0 puts the knife at the top of the rim (0, R), and 90 puts it at the right (R, 0),
        // so angles grow clockwise.
        Vector3 localPos = new Vector3(Mathf.Sin(ang * Mathf.Deg2Rad) * Piece.curtRadius, Mathf.Cos(ang * Mathf.Deg2Rad) * Piece.curtRadius, 0);
        // The rim point is added to the piece's world position, so the knife's local offset
        // matches the rim point only when the piece is not scaled.
        transform.position = CalLocalPos(localPos) + piece.transform.position;
        transform.localRotation = Quaternion.identity;
        transform.localEulerAngles = CalLocalAngle(transform.localPosition);
        angle = ang;
    }

    /// <summary>
    /// Places a knife from an arbitrary direction: the position is projected onto the rim, and the
    /// angle is read back from the resulting rotation.
    /// </summary>
    public void InitForOnTarget(Vector3 originPos)
    {
        knifeState = KnifeState.SUCCESS;
        InitForAll();

        BoxCollider2D collider = GetComponent<BoxCollider2D>();
        collider.isTrigger = true;

        collider.offset = new Vector2(collider.offset.x, collider.offset.y - 0.8f);

        transform.SetParent(piece.transform);
        transform.position = CalLocalPos(originPos) + piece.transform.position;
        transform.localRotation = Quaternion.identity;
        transform.localEulerAngles = CalLocalAngle(transform.localPosition);

        // Converts the rotation into the clockwise-from-top angle: z 180 (top) gives 0, z 90
        // (right) gives 90, and z 270 (left, stored for -90) gives 540-270 = 270.
        if (transform.localEulerAngles.z <= 180)
        {
            angle = 180f - transform.localEulerAngles.z;
        }
        else
        {
            angle = 180 - (transform.localEulerAngles.z - 180) + 180f;
        }
        
    }

    void CheckEffect()
    {
        bool hasIntervalSkill = false;
        for (int i = 0; i < skills.Count; i++)
        {
            // Only skills whose direct base class is IntervalSkill count; IntervalSkill itself and
            // deeper subclasses do not.
            if (skills[i].GetType().BaseType == typeof(IntervalSkill))
            {
                hasIntervalSkill = true;
            }
        }
        if (!hasIntervalSkill)
            knifeManager.knifeEffects.SetActive(false);
        else
            knifeManager.knifeEffects.SetActive(true);
    }

    //准备飞，调用技能的ready
    public void Ready()
    {
        CheckEffect();
        bool isDefReady = true;//是否为默认动作
        // Every OnReady is called even after one returns false; with no skills, the default still
        // runs.
        for (int i = 0; i < skills.Count; i++)
        {
          //调用技能方法
          if (skills[i].OnReady() == false)
            isDefReady = false;
        }
        //为所有技能默认动作
        if (isDefReady == true)
        {
            DefaultReady();
        }
        //子弹特效
        appearAnimation = StartCoroutine(AppearAnimation());
    }
    
    //点击屏幕飞
    public void Shoot()
    {
        // Stops the fade-in started by Ready; otherwise its per-frame localPosition writes, and
        // its final reset, would override the launch.
        StopCoroutine(appearAnimation);

        bool isDefShoot = true;
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].OnShoot() == false)
                isDefShoot = false;
        }
        if (isDefShoot)
        {
            DefaultShoot();
        }

    }
    void DefaultShoot()
    {
        // Forces full opacity and zero offset in case the fade-in was cut off midway.
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        this.transform.localPosition = Vector3.zero;
        GetComponent<Rigidbody2D>().AddForce((Vector2)transform.up * Speed);
    }

    //与其他物体碰撞触发
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only a knife still in the NOTUSE state, i.e. in flight, reacts; the states set by
        // DefaultSuccess and DefaultFail end further handling.
        if (knifeState!=KnifeState.NOTUSE)
        {
            return;
        }
        //判断是否飞自己
        if (other.CompareTag("Knife")&&!other.GetComponent<Knife>().bTarget)
        {
            return;
        }

        knifeManager.knifeSettlement = this;

        //判断与什么物体碰撞 piece 
        if (other.gameObject.tag == "Piece")
        {
            //音效
            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.HIT);
            //木屑特效
            PlayMuXie();
            //技能方法
            if (skills == null || skills.Count == 0)
            {   
                DefaultSuccess();
            }
                
            else
            {
                bool isDefSuccess = true;
                for (int i = 0; i < skills.Count; i++)
                {
                    // The call comes before the &&, so every skill's OnSuccess runs even after an
                    // earlier one returns false.
                    isDefSuccess = skills[i].OnSuccess() && isDefSuccess;
                }
                if (isDefSuccess)
                {
                    DefaultSuccess();
                }
                    
            }

            //完美
            for (int i = knifeManager.knifeOnTarget.Count - 2; i >= 0 ; i--)
            {
                float angleGap = Mathf.Abs(angle - knifeManager.knifeOnTarget[i].angle);
                if (angleGap > 180)
                {
                    // Takes the short way around the circle, e.g. 355 and 5 give 350, then 10,
                    // which counts as Perfect.
                    angleGap = 360 - angleGap;
                }
                if (angleGap < 15)
                {
                    EventManager.TriggerEvent(EVENT_TYPE.Perfect, null);
                    Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.PREFECT);
                }
            }
        }
        //与刀碰撞
        else if (other.gameObject.tag == "Knife")
        {
            //刀音效
            Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.HIT_FAILED);
            EventManager.TriggerEvent(EVENT_TYPE.DestroyObj, null);
            //技能方法
            if (skills == null || skills.Count == 0)
            {
                DefaultFail();
            }
            else
            {
                bool isDefFail = true;
                for (int i = 0; i < skills.Count; i++)
                {
                    // As with success, every OnFail runs regardless of earlier results.
                    isDefFail = skills[i].OnFail(other) && isDefFail;
                }
                if (isDefFail)
                {
                    DefaultFail();
                }

            }
            //圆盘效果
            piece.ieTremble();
            //背景效果
            EventManager.TriggerEvent(EVENT_TYPE.OnDefBgChange, null);

            
            
        }
    }

    public void DefaultReady()
    {
    }
    public void DefaultSuccess()
    {
        // Records the hit, moves the knife from currentKnife to knifeOnTarget, and adds 100 to
        // both score tallies.
        knifeState = KnifeState.SUCCESS;
        piece.ieTremble();
        knifeManager.knifeOnTarget.Add(this);
        bTarget = true;
        knifeManager.currentKnife.Remove(this);
        Score.AddScore(100);
        Score.LvScore(100);
        piece.PlaceItem(this, 0);
        AdjustPhysics();
    }

    public void AdjustPhysics()
    {
        Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
        rigidbody.velocity = Vector2.zero;
        BoxCollider2D collider = GetComponent<BoxCollider2D>();
        // Replaces the flight collider with the stuck shape, overriding any offset set earlier.
        collider.offset = new Vector2(0, -0.66f);
        collider.size = new Vector2(0.4f, 2);
    }
    public void DefaultFail()
    {
        knifeState = KnifeState.FAIL;
        float dur = 0.3f;
        // Spins once and drops to y -12 over 0.3 seconds.
        transform.DOBlendableLocalRotateBy(new Vector3(0, 0, -360), dur, RotateMode.FastBeyond360);
        transform.DOMove(new Vector3(0, -12), dur);
        // Removing the collider at once stops further triggers while the tween plays; the object
        // itself is destroyed only after the tween's duration.
        Destroy(gameObject.GetComponent<BoxCollider2D>());
        knifeManager.currentKnife.Remove(this);
        knifeManager.knifeOnTarget.Remove(this);
        Destroy(gameObject, dur);
    }

    /// <summary>
    /// Projects the direction of originPos onto the rim of radius Piece.curtRadius, keeping the
    /// signs of x and y; z is set to 1. For example, (3,4) with R=2 gives newY = sqrt(4/(9/16+1)) =
    /// 1.6 and newX = sqrt(4-2.56) = 1.2.
    /// </summary>
    public Vector3 CalLocalPos(Vector3 originPos)
    {
        float Radius = Piece.curtRadius;
        float xSigned = originPos.x < 0 ? -1 : 1;
        float ySigned = originPos.y < 0 ? -1 : 1;

        float newY = Mathf.Sqrt(Radius * Radius / (originPos.x * originPos.x / (originPos.y * originPos.y) + 1)) * ySigned;
        float newX = Mathf.Sqrt(Radius * Radius - newY * newY) * xSigned;

        return new Vector3(newX, newY, 1);
    }

    /// <summary>
    /// Gives the z rotation that points the blade toward the center: (0,-1) gives 0, (1,0) gives
    /// 90, (0,1) gives 180, and (-1,0) gives -90, with the sign taken from x.
    /// </summary>
    public Vector3 CalLocalAngle(Vector3 pos)
    {
        pos.z = 0;
        float x = pos.x;
        pos.Normalize();
        return new Vector3(0, 0,
            Mathf.Acos(-pos.y) * Mathf.Rad2Deg * (x < 0 ? -1 : 1));
    }

    public void AddSkill(Skill skill)
    {
        skills.Add(skill);
    }

    /// <summary>
    /// Uses the same direct-base test as CheckEffect.
    /// </summary>
    public int GetIntervalSkillCount()
    {
        int count = 0;
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].GetType().BaseType == typeof(IntervalSkill))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Joins the skills' ToString values with "|", e.g. "A|B"; with no skills, the result is empty.
    /// </summary>
    public string GetSkillName()
    {
        string s = string.Empty;
        for (int i = 0; i < skills.Count; i++)
        {
            if (!s.Equals(string.Empty))
            {
                s += "|";
            }
            s += skills[i].ToString();
        }
        return s;
    }

    /// <summary>
    /// Orders knives by ascending angle, and places this knife before a null one.
    /// </summary>
    public int CompareTo(Knife other)
    {
        if (other == null)
            return -1;

        return this.angle.CompareTo(other.angle);
    }

    IEnumerator AppearAnimation()
    {
        float totalTime = 0;
        var sprite = GetComponent<SpriteRenderer>();
        var Origin = transform.localPosition;
        sprite.color = new Color(1,1,1,0);

        // Over 0.2 seconds, alpha rises as totalTime*5 and the knife slides from -3 along up to 0;
        // at 0.1 seconds, alpha is 0.5 and the offset is -1.5.
        while (totalTime< 0.2f)
        {
            sprite.color = new Color(1, 1, 1, Mathf.InverseLerp(0, 1, totalTime * 5));
            this.transform.localPosition = Mathf.Lerp(-3, 0, totalTime*5) * transform.up;
            totalTime += Time.deltaTime;
            yield return 0;
        }
        sprite.color = new Color(1, 1, 1, 1);
        // Restores the position captured at the start, not the slide's end point.
        transform.localPosition = Origin;

    }


    void PlayMuXie()
    {
        if (muXie==null)
        {
           muXie = Resources.Load("3d/muxie_1") as GameObject;
        }
        if (muXie_more == null)
        {
            muXie_more = Resources.Load("3d/muxie_2_1_more") as GameObject;
        }
        GameObject muxie;
        // The second prefab is used when the manager's knifeList is empty.
        if (knifeManager.knifeList.Count == 0)
        {
            muxie = Instantiate(muXie_more);
        }
        else
        {
            muxie = Instantiate(muXie);
        }


        muxie.GetComponent<ParticleSystem>().Play();

        // Each spawned particle object is removed after 0.7 seconds.
        Destroy(muxie, 0.7f);
    }
   

}
