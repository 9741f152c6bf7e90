/*
 * Places a skill knife, scaled by a coefficient, under the first childless one of knife roots 0, 2
 * and 3, and counts placements in a static counter shared by all instances. OnSuccess adds a new
 * knife through knifeManager at the old knife's offset from its piece, scales it the same way,
 * removes the old knife from currentKnife and destroys it. OnFail passes the hit to the colliding
 * knife's DefaultFail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Combine_Giant_Triple : CombineSkill
{
    private float coefficient = 1.5f;
    private static int thisCount = 0;

    public Combine_Giant_Triple()
    {
        name = "组合技：三个巨大飞刀";
    }

    public override bool OnReady()
    {
        if (knifeManager.knifeRoot[0].childCount == 0)
        {
            knife.transform.SetParent(knifeManager.knifeRoot[0]);
        }
        else if (knifeManager.knifeRoot[2].childCount == 0)
        {
            knife.transform.SetParent(knifeManager.knifeRoot[2]);
        }
        else if (knifeManager.knifeRoot[3].childCount == 0)
        {
            knife.transform.SetParent(knifeManager.knifeRoot[3]);
        }
        else
        {
            Debug.Log("三个巨大飞刀出错");
        }
        Install();
        thisCount++;
        // Returns false on every path, including the one where no root was free and only a log
        // entry is written.
        return false;
    }

    public void OnSuccess()
    {
        Knife knifeNext = knifeManager.AddKnifeOnTarget(knife.transform.position - knife.piece.transform.position);
        knifeNext.transform.localScale = new Vector3(coefficient, coefficient, 1);
        knifeManager.currentKnife.Remove(knife);
        knife.transform.SetParent(null);
        UnityEngine.Object.Destroy(knife.gameObject);
    }

    public void OnFail(Collider2D other)
    {
        other.gameObject.GetComponent<Knife>().DefaultFail();
    }

    private void Install()
    {
        knife.gameObject.SetActive(true);
        knife.transform.localPosition = Vector3.zero;
        // The angle comes from the knife's world offset to the piece, read after the knife is
        // re-parented and zeroed.
        knife.transform.localEulerAngles = knife.CalLocalAngle(knife.transform.position - piece.transform.position);
        knife.transform.localScale = new Vector3(coefficient, coefficient, 1);
    }
}
