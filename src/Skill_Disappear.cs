using UnityEngine;
using DG.Tweening;

/// <summary>
/// 玻璃刀: the knife scores as usual when it sticks, then shatters, leaving its place on the piece free.
/// </summary>
public class Skill_Disappear : IntervalSkill
{
    private float fadeTime = 0.2f;

    public Skill_Disappear()
    {
        id = 9;
        name = "玻璃刀";
    }

    public override bool OnSettlement()
    {
        if (knifeManager.knifeSettlement.knifeState == KnifeState.SUCCESS)
        {
            Global.GameState = GAME_STATE.OnKnifeOver;
            Disappear();
        }
        else if (knifeManager.knifeSettlement.knifeState == KnifeState.FAIL)
        {
            Global.GameState = GAME_STATE.OnResurrection;
        }
        EventManager.TriggerEvent(EVENT_TYPE.OnKnifeTipChange);
        return false;
    }

    void Disappear()
    {
        knifeManager.knifeOnTarget.Remove(knife);
        // The collider goes at once so the next knife passes through.
        GameObject.Destroy(knife.GetComponent<BoxCollider2D>());
        knife.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), fadeTime);
        GameObject.Destroy(knife.gameObject, fadeTime);
    }
}
