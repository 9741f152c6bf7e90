/*
 * Spreads one skill over three knives in a row and plays them as a single volley. OnDistribute
 * puts it on three consecutive knives that have no interval skill yet. OnInit takes the last three
 * knives of knifeList, inits their skills and hangs them under three knife roots, then draws two
 * guide lines. The static count and flag are shared by all three instances: OnReady clears them,
 * each OnSuccess counts one, and OnSettlement reads the flag to pick the next game state. The flag
 * only holds if all readies run before the successes and settlement comes last.
 */
using UnityEngine;
using System.Collections.Generic;


public class Skill_Triple : IntervalSkill
{
    public Skill_Triple()
    {
        id = 6;
        name = "三方向";
        intervalLength = 12;
        combinLength = 28;
    }

    static List<GameObject> lineList = new List<GameObject>();
    static GameObject linePrefab = null;
    static int thisCount;
    static bool allSuccess;
    public override bool OnDistribute(List<Knife>  knifes, int cursor)
    {
        // cursor + 2 must be a valid index. With 5 knives, cursor 3 is refused (3 >= 3) and cursor
        // 2 takes knives 2, 3 and 4.
        if (cursor >= knifes.Count - 2)
        {
            return false;
        }
        // If any of the three knives already has an interval skill, none of them gets one.
        bool c1 = knifes[cursor].GetIntervalSkillCount() == 0;
        bool c2 = knifes[cursor + 1].GetIntervalSkillCount() == 0;
        bool c3 = knifes[cursor + 2].GetIntervalSkillCount() == 0;
        if (c1 && c2 && c3)
        {
            // This instance goes on the first knife and new instances go on the other two, so all
            // three share the static fields below.
            knifes[cursor].AddSkill(this);
            knifes[cursor + 1].AddSkill(new Skill_Triple());
            knifes[cursor + 2].AddSkill(new Skill_Triple());
            return true;
        }
        return false;
    }

    public override bool OnInit()
    {
        //转移飞刀节点
        knifeManager = TSingleton<Global>.Singleton.m_GameManager.knifeManager;
        // i = 1..3 reads Count-1, Count-2 and Count-3, so currentKnife gets the last knife first.
        // The indices 0–2 below assume currentKnife was empty before this loop.
        for (int i = 1; i <= 3; i++)
        {
            Knife k = knifeManager.knifeList[knifeManager.knifeList.Count - i];
            for (int j = 0; j < k.skills.Count; j++)
            {
                k.skills[j].Init(k);
            }
            knifeManager.currentKnife.Add(k);
        }

        // Roots 0, 2 and 3 are used here; root 1 is left free.
        knifeManager.currentKnife[0].transform.SetParent(knifeManager.knifeRoot[0]);
        knifeManager.currentKnife[1].transform.SetParent(knifeManager.knifeRoot[2]);
        knifeManager.currentKnife[2].transform.SetParent(knifeManager.knifeRoot[3]);

        if (linePrefab == null)
        {
            linePrefab = Resources.Load<GameObject>("Animations/ani_daoline/ani_daoline");
        }
        lineList.Clear();
        float distance = 4.5f;
        // Each point lies 4.5 units from pieceRoot along the direction to its knife root. For
        // example, a root 2 units to the right of pieceRoot gives a point 4.5 units to the right.
        Vector3 p1 = (knifeManager.knifeRoot[2].position - pieceManager.pieceRoot.position).normalized * distance + pieceManager.pieceRoot.position;
        Vector3 p2 = (knifeManager.knifeRoot[3].position - pieceManager.pieceRoot.position).normalized * distance + pieceManager.pieceRoot.position;

        GameObject line1 = GameObject.Instantiate(linePrefab);
        line1.transform.position = p1;
        line1.transform.localEulerAngles = knife.CalLocalAngle(line1.transform.position - piece.transform.position);
        lineList.Add(line1);

        GameObject line2 = GameObject.Instantiate(linePrefab);
        line2.transform.position = p2;
        line2.transform.localEulerAngles = knife.CalLocalAngle(line2.transform.position - piece.transform.position);
        lineList.Add(line2);
        return false;
    }

    public override bool OnReady()
    {
        // Taking the knife out of knifeList keeps it from being counted as a waiting knife again.
        knifeManager.knifeList.Remove(knife);
        knife.transform.localPosition = Vector3.zero;
        knife.gameObject.SetActive(true);
        knife.transform.localEulerAngles = knife.CalLocalAngle(knife.transform.position - piece.transform.position);

        // Static flag and count shared across the volley; the volley passes only when all three
        // knives hit.
        allSuccess = false;
        thisCount = 0;
        return false;
    }

    public override bool OnSuccess()
    {
        // Pre-increment: the first and second hits leave the flag false, and only the third sets
        // it true.
        allSuccess = ++thisCount == 3;
        return true;
    }

    public override bool OnFail(Collider2D other)
    {

        knifeManager.RePushKnife();
        return true;
    }

    public override bool OnSettlement()
    {
        // The guide lines are destroyed on every settlement, whether the volley passed or not.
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
