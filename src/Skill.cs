using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能基类. Each On* step returns whether the knife's default step still runs: the defaults return
/// true, so a skill that overrides nothing leaves the knife as it is.
/// </summary>
[System.Serializable]
public class Skill : System.ICloneable
{
    public int id;
    public string name;

    public Knife knife;
    public Piece piece;
    public KnifeManager knifeManager;
    public PieceManager pieceManager;

    /// <summary>
    /// Binds the skill to the knife about to fly and to the piece now shown.
    /// </summary>
    public void Init(Knife knife)
    {
        this.knife = knife;
        knifeManager = TSingleton<Global>.Singleton.m_GameManager.knifeManager;
        pieceManager = TSingleton<Global>.Singleton.m_GameManager.pieceManager;
        piece = pieceManager.GetCurrentPiece();
    }

    // 从knifeList取刀时
    public virtual bool OnInit()
    {
        return true;
    }

    // 刀出现准备飞时
    public virtual bool OnReady()
    {
        return true;
    }

    // 点击发射时
    public virtual bool OnShoot()
    {
        return true;
    }

    // 插到靶子上时
    public virtual bool OnSuccess()
    {
        return true;
    }

    // 碰到别的刀时
    public virtual bool OnFail(Collider2D other)
    {
        return true;
    }

    // 结算时
    public virtual bool OnSettlement()
    {
        return true;
    }

    /// <summary>
    /// Puts this skill on the knife at cursor; returns whether it was placed.
    /// </summary>
    public virtual bool OnDistribute(List<Knife> knifes, int cursor)
    {
        if (cursor < 0 || cursor >= knifes.Count)
        {
            return false;
        }
        knifes[cursor].AddSkill(this);
        return true;
    }

    public object Clone()
    {
        return MemberwiseClone();
    }
}
