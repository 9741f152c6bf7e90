/*
 * Drives one rotating target. On first activation it spawns stars, coins and skill balls and pins
 * them as children to a circle of radius curtRadius plus an offset, so they turn with it. Each
 * enable hides its sprites, then after one frame shows them again, grows the scale from zero and
 * sets bReady. Update plays the animations array as a looping list of speed segments and rotates
 * by an angle each frame. PlaceItem, CalLocalAngle and CalLocalPos share one convention: 0 degrees
 * points up (+y) and angles grow clockwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Piece : MonoBehaviour
{
    [HideInInspector]
    public Sprite image_Background;

    #region NewNanDu
    [HideInInspector]
    public bool b3D;
    [HideInInspector]
    public Material material_3D;
    [HideInInspector]
    public GameObject particle_2D;
    [HideInInspector]
    public Sprite sprite;
    #endregion

    [Header("———————————标靶动画———————————")]
    public bool pause = false;       //为true时靶子将静止
    /// <summary>
    /// Each entry is one speed segment; Update plays them in order and wraps back to the first. An
    /// empty array keeps the target still.
    /// </summary>
    public PieceProperty[] animations;      //靶子动画


    [Header("———————————刀具———————————")]
    public Sprite originKnife;      //靶上的刀的图片
    public float[] knifesAngle;      //靶上的刀的初始角度
    public float[] starsAngle;       //靶上的星星初始角度
    public float[] coinsAngle;       //靶上的金币初始角度
    /// <summary>
    /// These use the clockwise-from-up angles of PlaceItem. skillballsID needs at least as many
    /// entries as skillballsAngle, since Start reads both with the same index.
    /// </summary>
    public float[] skillballsAngle;  //靶上的技能球角度
    public int[] skillballsID;       //靶上的技能球ID

    [Header("———————————过关条件———————————")]
    public int KnifesCount = 8;     //过关所需刀数





    #region ///不开放到unity
    //当前动画序列
    private int animationIndex;
    //当前速度
    private float currentSpeed;
    //当前动画已播放时间
    private float currentTime;
    #endregion

    [HideInInspector]
    public bool bReady { get; private set; }

    /// <summary>
    /// Scales both the turn per frame and how fast a segment's clock runs, so 2 doubles the speed
    /// and halves the segment's length.
    /// </summary>
    [HideInInspector]
    public float speedCoefficient = 1;

    SpriteRenderer highLightSprite;


    /// <summary>
    /// Static, so the SkillBall prefab is loaded from Resources once and shared by every Piece.
    /// </summary>
    static GameObject skillBallPrefab;
    GameObject cehuaKnifePrefab;         ///测试刀的预约体

    public static float curtRadius
    {
        get { return 2.8f; }
    }

    /// <summary>
    /// Makes a hit during a running shake do nothing instead of stacking offsets.
    /// </summary>
    bool bAlreadyPlay = false;

    /// <summary>
    /// Runs on first activation, which PieceManager holds back until it has set sprite, so the
    /// override at the end applies.
    /// </summary>
    void Start()
    {
        highLightSprite = transform.Find("HighLightPiece").GetComponent<SpriteRenderer>();

        for (int i = 0; i < starsAngle.Length; i++)
        {
            Star star = Instantiate(Score.starPrefab).GetComponent<Star>();
            PlaceItem(star, starsAngle[i], 0.4f);
        }

        for (int i = 0; i < coinsAngle.Length; i++)
        {
            Coin coin = Instantiate(Gold.coinPrefab).GetComponent<Coin>();
            PlaceItem(coin, coinsAngle[i], 0.4f);
        }

        if (skillBallPrefab == null)
        {
            skillBallPrefab = Resources.Load<GameObject>("Item/SkillBall");
        }

        for (int i = 0; i < skillballsAngle.Length; i++)
        {
            SkillBall skillball = Instantiate(skillBallPrefab).GetComponent<SkillBall>();
            skillball.SetSkill(skillballsID[i]);
            PlaceItem(skillball, skillballsAngle[i], 0.4f);
        }

        if (sprite != null)
        {
            GetComponent<SpriteRenderer>().sprite = sprite;
        }

    }
    private void OnEnable()
    {
        bReady = false;
        ChangeColor(new Color(1, 1, 1, 0));
        StartCoroutine(EnableAnimation());
    }
    private void OnDisable()
    {
        bReady = false;
    }

    private void NextLoop()
    {
        animationIndex++;
        if (animationIndex >= animations.Length)
        {
            animationIndex = 0;
        }
        currentSpeed = animations[animationIndex].minSpeed;
        currentTime = 0;
    }

    void Update()
    {
        if (pause || animations.Length == 0) return;
        // A segment whose time is 0 or less is skipped here, before the division below. The frame
        // that switches segments does not rotate.
        if (currentTime >= animations[animationIndex].time)
        {
            NextLoop();
            return;
        }
        float t = currentTime / animations[animationIndex].time;
        // With minSpeed 1, maxSpeed 3, curve(t) = 0.5 and coefficient 1 the speed is 2. That is 2
        // degrees of clockwise turn this frame, because the amount is applied per frame and not
        // scaled by deltaTime.
        currentSpeed = speedCoefficient * (
            animations[animationIndex].minSpeed
            + (animations[animationIndex].maxSpeed - (animations[animationIndex].minSpeed)) * animations[animationIndex].curve.Evaluate(t)
            );
        currentTime += Time.deltaTime * speedCoefficient;
        transform.Rotate(0, 0, -currentSpeed);
    }


    /// <summary>
    /// 放置物体到圆周指定角度上
    /// </summary>
    /// <param name="item"></param>
    /// <param name="angle"></param>
    /// <param name="increment"></param>
    public void PlaceItem(Item item, float angle, float increment = 0)
    {
        // Wraps the angle for sin/cos: -90 % 360 is -90 in C#, plus 360 gives 270. item.angle
        // below still keeps the raw value.
        float a = angle % 360 + (angle >= 0 ? 0 : 360);
        item.angle = angle;
        float r = curtRadius + increment;
        item.transform.SetParent(transform);
        // x = sin and y = cos put 0 degrees at the top and 90 at (r, 0) on the right. The z
        // rotation of -a turns the item outward along its radius.
        Vector3 p = new Vector3(Mathf.Sin(a * Mathf.Deg2Rad) * r, (Mathf.Cos(a * Mathf.Deg2Rad) * r), 0);
        item.transform.localPosition = p;
        item.transform.localEulerAngles = new Vector3(0, 0, -a);
    }

    /// <summary>
    /// 放置物体到圆周指定角度上
    /// </summary>
    /// <param name="item"></param>
    /// <param name="increment"></param>
    public void PlaceItem(Item item,float increment = 0)
    {
        float r = curtRadius + increment;
        item.transform.SetParent(transform);
        // SetParent keeps the world position, so this reads the item's spot relative to the
        // rotated piece. The item keeps that direction and is only pushed onto the circle.
        Vector2 localVec = new Vector2(item.transform.localPosition.x, item.transform.localPosition.y);

        item.angle = CalLocalAngle(localVec);

        localVec.Normalize();
        localVec = localVec * r;
        item.transform.localPosition = new Vector3(localVec.x, localVec.y, 1);
    }

    #region 特效声音
    public void ieTremble()
    {
        if (!bAlreadyPlay)
        {
            bAlreadyPlay = true;
            StartCoroutine(Tremble());
        }
    }
    /// <summary>
    /// Jumps up 0.3 with the highlight at alpha 0.5, then sinks 1 unit per second and fades 1 alpha
    /// per second for about 0.08 s before snapping back to origin. At 60 fps that is 5 frames,
    /// about 0.08 lower and alpha about 0.42.
    /// </summary>
    IEnumerator Tremble()
    {
        float totalTime = 0;
        Vector3 origin = transform.localPosition;

        highLightSprite.color = new Color(0.9f,0.9f,0.9f,0.5f);
        transform.localPosition += new Vector3(0, 0.3f, 0);

        while (totalTime < 0.08f)
        {
            highLightSprite.color = new Color(0.9f, 0.9f, 0.9f, highLightSprite.color.a - Time.deltaTime );
            transform.localPosition += new Vector3(0, -Time.deltaTime * 1, 0);
            totalTime += Time.deltaTime;
            yield return 0;
        }

        highLightSprite.color = new Color(0.9f, 0.9f, 0.9f, 0);
        transform.localPosition = origin;
        bAlreadyPlay = false;
        yield break;
    }
    #endregion

    IEnumerator EnableAnimation()
    {
        yield return null;
        ChangeColor(new Color(1, 1, 1, 1));
        float timeCount = 0;
        float totalTime = 0.3f;
        transform.localScale = Vector3.zero;
        // Scale is elapsed time over 0.3 s; with deltaTime 0.1 it goes 0.33, 0.67, 1.0. The last
        // step can pass 1, hence the reset to one afterwards.
        while (timeCount < totalTime)
        {
            timeCount += Time.deltaTime;
            float scale = timeCount / totalTime;
            transform.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }
        transform.localScale = Vector3.one;
        bReady = true;
    }

    /// <summary>
    /// Projects a point onto the circle and keeps its quadrant: for (3, 4), y = sqrt(7.84 / (9/16 +
    /// 1)) = 2.24 and x = sqrt(7.84 - 5.0176) = 1.68, which is 2.8 times (0.6, 0.8). A zero
    /// coordinate counts as positive.
    /// </summary>
    public Vector3 CalLocalPos(Vector3 originPos)
    {
		float radius = Piece.curtRadius; 
		//半径

		float dirX = originPos.x < 0  ? -1 : 1;
		float dirY = originPos.y < 0  ? -1 : 1;


		float y = Mathf.Sqrt(radius * radius / (originPos.x * originPos.x / (originPos.y * originPos.y ) + 1)) * dirY;

		float x = Mathf.Sqrt(radius * radius - y * y) * dirX;
		return new Vector3(x, y, 1);
    }
    /// <summary>
    /// Gives an angle in [0, 360): asin of the normalized x lies in -90..90 and points below the
    /// centre are mirrored to 180 - angle. So (0, -1) gives 180 and (-1, 0) gives -90 + 360 = 270.
    /// </summary>
    public float CalLocalAngle(Vector2 pos)
    {
        pos.Normalize();
        float x = pos.x;
        float y = pos.y;
        float angle = Mathf.Asin(x) * Mathf.Rad2Deg;
        if (y < 0)
        {
            angle = 180 - angle;
        }
        if (angle < 0)
        {
            angle += 360;
        }

        return angle;
    }

    /// <summary>
    /// Tints every child SpriteRenderer, the piece's own included, but skips HighLightPiece, whose
    /// color Tremble controls.
    /// </summary>
    public void ChangeColor(Color color)
    {
        SpriteRenderer[] spris = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < spris.Length; i++)
        {
            if (spris[i].name != "HighLightPiece")
                spris[i].color = color;
        }
    }
}
