/*
 * Drives the in-game HUD. While enabled, it listens on the shared EventManager for score, knife,
 * star, skill-icon, background, combo and perfect events. Each frame it polls the knife manager
 * and redraws the skill slots, background and knife column when the knife count changes or a piece
 * explosion animation is playing. The bInit flag lets UpdateSkillIcon rebuild once, and Update and
 * OnEnable clear it first. Combo and perfect handlers add score through Score and then raise the
 * score-animation event, which this same component handles by spawning a floating "+N" text and a
 * sparkle.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UIGameMenu : MonoBehaviour
{
    GameObject sparklePrefab;
    GameObject sparkle;
    public GameObject ComBoObj;
    public GameObject perfectObj;
    public GameObject PicePanle;
    public Image DefBg;
    /// <summary>
    /// Skill ids currently equipped, in slot order. UpdateSkillIcon rebuilds it, so it never holds
    /// more than two entries, and the first slot comes first.
    /// </summary>
    public List<int> NowSkills=new List<int>();
    /// <summary>
    /// Combo digit sprites indexed by combo number. ComBo reads indices 0 to 9, so the list needs
    /// at least ten entries.
    /// </summary>
    public List<Sprite> pic = new List<Sprite>();
    public Text scoreText;
    public GameObject knifeTitle;
    public GameObject knifeTip;
    public List<Image> skillIcon;
    public Sprite notuseKnife;
    public Sprite usedKnife;
    public Sprite skillKnife;
    Sprite notuseSkill;
    PieceManager pieceManager;
    KnifeManager knifeManager;
    Piece piece;
    Image bgimage;
    GameObject skillball;
    List<GameObject> skillballList = new List<GameObject>();
    int curtKnifeCount;
    /// <summary>
    /// Starts at -1, so the first UpdateStage call records any stage that is not -1.
    /// </summary>
    int curtStage = -1;
    /// <summary>
    /// Last knife count Update acted on. It starts at 0, so a nonzero count on the first frame
    /// triggers a full redraw.
    /// </summary>
    int oldknifeCount;
    /// <summary>
    /// Vertical world-space gap between stacked knife icons in the column.
    /// </summary>
    float iconInterval = 0.6f;
    bool bInit;
    private void Awake()
    {
        // Both managers are read once from the Global singleton, which must already exist when
        // this component wakes.
        pieceManager = TSingleton<Global>.Singleton.m_GameManager.pieceManager;
        knifeManager = TSingleton<Global>.Singleton.m_GameManager.knifeManager;
        bgimage = GetComponent<Image>();
        notuseSkill = Resources.Load<Sprite>("Skill/little/pic_skill_0");
        skillball = Resources.Load<GameObject>("Skill/ball/skillballIcon");

        // Binds the score text to its ChangingNumber with the OnScoreChangeTo event and 0.4, and
        // shows 0 until the first change.
        scoreText.GetComponent<ChangingNumber>().Init(EVENT_TYPE.OnScoreChangeTo, scoreText, 0.4f);
        scoreText.text = "0";
    }

    private void OnEnable()
    {
        // Clearing the guard lets the next UpdateSkillIcon call rebuild the slots after the HUD is
        // re-enabled.
        bInit = false;
        EventManager.StartListening(EVENT_TYPE.OnScoreChangeTextAnimation, OnScoreChangeAnimation);
        EventManager.StartListening(EVENT_TYPE.OnKnifeTipChange, UpdateKnifeTitle);
        EventManager.StartListening(EVENT_TYPE.OnHitStar, OnHitStar);
        EventManager.StartListening(EVENT_TYPE.OnChangeSkillIcion, UpdateSkillIcon);
        EventManager.StartListening(EVENT_TYPE.OnDefBgChange, DefBgChange);
        EventManager.StartListening(EVENT_TYPE.ComBo, ComBo);
        EventManager.StartListening(EVENT_TYPE.Perfect, ShowPerfect);
    }

    private void OnDisable()
    {
        // Each StartListening in OnEnable has a matching StopListening here, so the two lists must
        // be edited together.
        EventManager.StopListening(EVENT_TYPE.OnScoreChangeTextAnimation, OnScoreChangeAnimation);
        EventManager.StopListening(EVENT_TYPE.OnKnifeTipChange, UpdateKnifeTitle);
        EventManager.StopListening(EVENT_TYPE.OnHitStar, OnHitStar);
        EventManager.StopListening(EVENT_TYPE.OnChangeSkillIcion, UpdateSkillIcon);
        EventManager.StopListening(EVENT_TYPE.OnDefBgChange, DefBgChange);
        EventManager.StopListening(EVENT_TYPE.ComBo, ComBo);
        EventManager.StopListening(EVENT_TYPE.Perfect, ShowPerfect);
    }

    // Update is called once per frame
    void Update()
    {
        // During OnPieceBoomAnimation this is true every frame, so all three redraws run each
        // frame, including destroying and re-instantiating the knife icons.
        if (oldknifeCount != knifeManager.currentKnifeCount || Global.GameState == GAME_STATE.OnPieceBoomAnimation)
        {
            // Resetting the guard forces UpdateSkillIcon past its early return.
            bInit = false;
            // The count is recorded before redrawing, so the next frame compares against the value
            // just drawn.
            oldknifeCount = knifeManager.currentKnifeCount;
            UpdateSkillIcon();
            UpdateBackground();
            UpdateKnifeTitle();
        }
    }

    void UpdateStage()
    {
        // Only records a stage change, and returns early when the stage is unchanged.
        if (curtStage == pieceManager.currentStage)
            return;
        curtStage = pieceManager.currentStage;
    }

    public void UpdateSkillIcon(object obj = null)
    {
        // A call through the OnChangeSkillIcion event returns here unless Update or OnEnable has
        // cleared the flag since the last rebuild.
        if (bInit) return;
        bInit = true;
        NowSkills.Clear();
        // 0 means an empty slot, so a skill keyed 0 is never shown. If several entries hold the
        // same slot state, the last one enumerated wins.
        int firstSlotSkill = 0;
        int secondSlotSkill = 0;
        foreach(var item in TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState)
        {
            if (item.Value == (int)STATE_TYPE.inuse1) firstSlotSkill = item.Key;
            if (item.Value == (int)STATE_TYPE.inuse2) secondSlotSkill = item.Key;
        }
        if(firstSlotSkill!=0) NowSkills.Add(firstSlotSkill);
        if(secondSlotSkill!=0) NowSkills.Add(secondSlotSkill);
        // Both slots are reset to the empty sprite first, which requires skillIcon to hold at
        // least two images.
        for (int i = 0; i < 2; i++)
        {
            skillIcon[i].sprite = notuseSkill;
        }

        // The slot is re-read from the save data for each id, and the sprite path is built from
        // the id; for example, id 3 in slot one loads "Skill/little/pic_skill_3" into
        // skillIcon[0].
        for (int i = 0; i < NowSkills.Count; i++)
        {
            
                if (TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState[NowSkills[i]] == (int)STATE_TYPE.inuse1)
                {
                    skillIcon[0].sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + NowSkills[i]);
                }
                if (TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState[NowSkills[i]] == (int)STATE_TYPE.inuse2)
                {
                    skillIcon[1].sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + NowSkills[i]);
                }
            
            
        }
    }

    void UpdateBackground()
    {
        // Reassigns only when the current piece object changes. A null piece is still stored but
        // leaves the previous background sprite in place.
        if (piece != pieceManager.GetCurrentPiece())
        {
            piece = pieceManager.GetCurrentPiece();
            if (piece != null)
            {
                bgimage.sprite = piece.image_Background;
            }
        }
    }

    void UpdateKnifeTitle(object obj=null)
    {
        // Destroy takes effect at the end of the frame, so the children keep their indices and
        // this forward loop reaches every one of them.
        for (int i = 0; i < knifeTitle.transform.childCount; i++)
        {
            Destroy(knifeTitle.transform.GetChild(i).gameObject);
        }

        // First group: the first currentKnifeCount entries of knifeList, stacked upward from
        // knifeTip at i × 0.6. knifeList must hold at least that many knives.
        for (int i = 0; i < knifeManager.currentKnifeCount; i++)
        {
            Vector3 pos = knifeTip.transform.position;
            pos.y += i * iconInterval;
            GameObject knife = Instantiate<GameObject>(knifeTip, pos, Quaternion.identity, knifeTitle.transform); ;
            bool hasSkill = false;
            // Skills whose direct base type is PassiveSkill are skipped. Because j counts skipped
            // skills too, the right-hand offset follows the skill's list position, not how many
            // balls are shown.
            for (int j = 0; j < knifeManager.knifeList[i].skills.Count; j++)
            {
                if (knifeManager.knifeList[i].skills[j].GetType().BaseType == typeof(PassiveSkill))
                    continue;
                ShowSkillIcon(knifeManager.knifeList[i].skills[j].id, knife.transform, j == 1);
                hasSkill = true;
            }
            // A knife gets skillKnife only if at least one non-passive skill ball was added to it.
            knife.GetComponent<Image>().sprite = hasSkill == false?notuseKnife:skillKnife;

            knife.SetActive(true);
        }

        for (int i = 0; i < knifeManager.currentKnife.Count; i++)
        {
            Vector3 pos = knifeTip.transform.position;
            // Second group sits directly above the first: with 3 first-group knives, i = 0 lands
            // at 1.8 and i = 1 at 2.4. The last one in this group is scaled to 1.5.
            pos.y += i * iconInterval + knifeManager.currentKnifeCount * iconInterval;
            GameObject knife = Instantiate<GameObject>(knifeTip, pos, Quaternion.identity, knifeTitle.transform);
            bool hasSkill = false;
            for (int j = 0; j < knifeManager.currentKnife[i].skills.Count; j++)
            {
                if (knifeManager.currentKnife[i].skills[j].GetType().BaseType == typeof(PassiveSkill))
                    continue;
                ShowSkillIcon(knifeManager.currentKnife[i].skills[j].id, knife.transform, j == 1);
                hasSkill = true;
            }

            knife.GetComponent<Image>().sprite = hasSkill == false ? notuseKnife : skillKnife;
            if (i == knifeManager.currentKnife.Count - 1)
            {
                knife.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            knife.SetActive(true);
        }

        // Remaining slots up to totalKnifeCount are drawn as used knives with the same spacing.
        // For example, counts of 3 and 1 with a total of 6 place i = 4 and 5 at 2.4 and 3.0.
        for (int i = knifeManager.currentKnifeCount + knifeManager.currentKnife.Count; i < knifeManager.totalKnifeCount; i++)
        {
            Vector3 pos = knifeTip.transform.position;
            pos.y += i * iconInterval;
            GameObject knife = Instantiate<GameObject>(knifeTip, pos, Quaternion.identity, knifeTitle.transform);
            knife.GetComponent<Image>().sprite = usedKnife;
            knife.SetActive(true);
        }
    }

    void ShowSkillIcon(int id, Transform parent,bool second)
    {
        // Loads the ball sprite by id, for example "Skill/ball/skillball_7", and parents the ball
        // under the knife icon. A second ball is shifted 40 units right in anchored space.
        Sprite skillIcon = Resources.Load<Sprite>("Skill/ball/skillball_" + id);
        GameObject skill = Instantiate<GameObject>(skillball, parent);
        Image skillImage = skill.GetComponent<Image>();
        skillImage.sprite = skillIcon;
        if (second)
            skillImage.rectTransform.anchoredPosition += new Vector2(40, 0);
    }

    void OnScoreChangeAnimation(object param)
    {
        // The pooled popup starts at scale 0 and pops to 1 over 0.3 s while rising 2 units over
        // 1.2 s. It fades out from 0.8 s to 1.2 s and then returns to the pool. DOFade(1, 0)
        // restores full alpha first, because a reused popup ends faded.
        GameObject score = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("score", PREFAB_TYPE.EFFECT,1);
        score.transform.SetParent(transform);
        score.transform.localScale = Vector3.zero;
        Text text = score.GetComponent<Text>();
        text.text = "+"+param.ToString();
        text.DOFade(1, 0);
        score.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        score.transform.DOMove(score.transform.position + new Vector3(0, 2), 1.2f);
        text.DOFade(0, 0.4f).SetDelay(0.8f).OnComplete(() => {
            TSingleton<PrefabPoolManager>.Singleton.DespawnObject(score, PREFAB_TYPE.EFFECT);
        });
        // The sparkle is instantiated rather than pooled. It moves to a fixed point over 1 s and
        // is destroyed after 1.5 s.
        sparklePrefab=Resources.Load<GameObject>("effect/effect_myself/SparkleBlue");
        sparkle = Instantiate<GameObject>(sparklePrefab);
        sparkle.transform.localScale = new Vector3(1,1,1);
        sparkle.transform.SetParent(PicePanle.transform);
        sparkle.transform.position = new Vector3(0, 0, -2);
        sparkle.GetComponent<ParticleSystem>().Play();
        sparkle.transform.DOMove(new Vector3(-4, 8.5f, -2), 1.0f, true);
        Destroy(sparkle,1.5f);
    }

    void OnHitStar(object param)
    {
        // The event argument must be a boxed Vector3, otherwise the cast throws.
        Vector3 pos = (Vector3)param;
        GameObject star = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("star", PREFAB_TYPE.EFFECT,1);
        star.transform.SetParent(transform.parent);
        star.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        star.transform.position = pos;
        // The scale punches from 0.9 to 2 in 0.07 s, then settles to 1.2 by 0.32 s. After 0.15 s
        // the star spins either way with even odds, flies 0.7 s to the score text, and shrinks to
        // 0 between 0.75 s and 0.85 s.
        star.transform.DOScale(2, 0.07f).SetEase(Ease.OutQuad);
        star.transform.DOScale(1.2f, 0.25f).SetEase(Ease.OutQuad).SetDelay(0.07f);
        float time = 0.15f;
        star.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, (Random.Range(0, 100) >= 50) ? 360 : -360), 0.7f, RotateMode.FastBeyond360).SetDelay(time).SetEase(Ease.OutQuad);
        star.transform.DOMove(scoreText.transform.position, 0.7f).SetDelay(time).SetEase(Ease.OutQuad);
        star.transform.DOScale(0, 0.1f).SetDelay(time+0.6f).SetEase(Ease.OutQuad);

        GameObject effect = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("skillball_boom", PREFAB_TYPE.EFFECT, 1);
        effect.transform.localScale = new Vector3(2, 2, 2);
        effect.transform.position = pos;

        // Star and burst return to the pool at 0.85s, when flight and shrink are done.
        DOVirtual.DelayedCall(0.7f + time, () =>
        {          
            TSingleton<PrefabPoolManager>.Singleton.DespawnObject(star, PREFAB_TYPE.EFFECT);
            TSingleton<PrefabPoolManager>.Singleton.DespawnObject(effect, PREFAB_TYPE.EFFECT);
        });
    }

    public void DefBgChange(object obj=null)
    {


        // The overlay is shown with a fixed alpha of about 0.84 ((255 − 40) / 255) and hidden 0.1
        // s later. Invoke finds HideDefBg by name, so renaming that method stops the hide
        // silently.
        DefBg.transform.gameObject.SetActive(true);
        for (int i=5;i>0;i--)
        {
            // The loop runs within one frame, so only the final iteration's color remains.
            DefBg.GetComponent<Image>().color = new Color(1, 1, 1, (255 - i * 40) / 255f);
        }
        Invoke("HideDefBg",0.1f);

    }

    public void HideDefBg()
    {
        DefBg.transform.gameObject.SetActive(false);
    }

    public void ComBo(object comboNum)
    {
        // The combo sound plays even when the game is over; only the visuals and score are gated.
        TSingleton<Global>.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.COMBO, false);
        // The event argument must be a boxed int.
        int num = (int)comboNum;
        if (Global.GameState != GAME_STATE.OnOver)
        {
         
            GameObject num_combo = Instantiate(ComBoObj);
            // Only the sprite index is capped at 9, not the bonus: combo 2 shows pic[2] and adds
            // 300, while combo 12 shows pic[9] and adds 1300.
            if (num < 10)
            {
               
               num_combo.transform.Find("NUM").GetComponent<SpriteRenderer>().sprite = pic[num];
            }
            else
            {

                num_combo.transform.Find("NUM").GetComponent<SpriteRenderer>().sprite = pic[9];
            }
            num_combo.transform.SetParent(this.transform);
            num_combo.transform.position = new Vector3(0, 0, 0);
            num_combo.gameObject.SetActive(true);        
                Score.AddScore(100 * (num + 1));
                Score.LvScore(100 * (num + 1));
                // This component handles the event itself, so the bonus appears as a "+N" popup.
                EventManager.TriggerEvent(EVENT_TYPE.OnScoreChangeTextAnimation, 100 * (num + 1));
            
            
            Destroy(num_combo, 0.5f);
        }
           
    }

    public void ShowPerfect(object obj=null)
    {
        // Perfect adds a fixed 500 and hides the banner after 1 s through Invoke by method name.
        perfectObj.gameObject.SetActive(true);
        Score.AddScore(500);
        Score.LvScore(500);
        EventManager.TriggerEvent(EVENT_TYPE.OnScoreChangeTextAnimation, 500);
        Invoke("HidePerfect",1);
        
    }
    public void HidePerfect()
    {
        perfectObj.gameObject.SetActive(false);
    }

}
