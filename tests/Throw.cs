using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's aimed throws: waits (frame by frame) until the spot of the piece at a given angle
/// (clockwise from the piece's top) comes round to where knives arrive, taps, and waits for the knife to stick or fail.
/// </summary>
public static class Throw
{
    const int Lead = 3; // frames between the tap and the knife arriving

    public static KnifeManager Knives
    {
        get { return Play.Game.m_GameManager.knifeManager; }
    }

    public static Piece Piece
    {
        get { return Play.Game.m_GameManager.pieceManager.GetCurrentPiece(); }
    }

    // Signed shortest turn from a to b, in -180..180.
    static float Delta(float a, float b)
    {
        return Mathf.Repeat(b - a + 180f, 360f) - 180f;
    }

    public static float Gap(float a, float b)
    {
        return Mathf.Abs(Delta(a, b));
    }

    static float Bottom()
    {
        return Mathf.Repeat(180f + Piece.transform.localEulerAngles.z, 360f);
    }

    static bool Ready()
    {
        List<Knife> current = Knives.currentKnife;
        return Global.GameState == GAME_STATE.OnGame && Piece != null && Piece.bReady && current.Count > 0
            && current.TrueForAll(k => k.knifeState == KnifeState.NOTUSE && k.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
    }

    /// <summary>
    /// Throws the next knife so that it arrives at the piece's angle a.
    /// </summary>
    public static Knife At(float a)
    {
        float last = float.NaN;
        for (int i = 0; i < 1500; i++)
        {
            if (Ready())
            {
                float now = Bottom();
                float step = float.IsNaN(last) ? 0 : Delta(last, now);
                if (!float.IsNaN(last) && Gap(now + step * Lead, a) <= Mathf.Abs(step) / 2 + 0.01f)
                {
                    Knife knife = Knives.currentKnife[0];
                    Play.Run("tap");
                    for (int j = 0; j < 20 && knife != null && knife.knifeState == KnifeState.NOTUSE; j++)
                    {
                        Play.Run("wait 0.0167");
                    }
                    return knife;
                }
                last = now;
            }
            else
            {
                last = float.NaN;
            }
            Play.Run("wait 0.0167");
        }
        throw new InvalidOperationException("no knife came to throw at " + a);
    }

    /// <summary>
    /// Throws every knife of the current piece into the middle of the widest gap between stuck knives.
    /// </summary>
    public static void ClearPiece()
    {
        for (int i = 0; i < 600 && !Ready(); i++)
        {
            Play.Run("wait 0.0167");
        }
        Piece piece = Piece;
        while (Piece == piece && Knives.knifeList.Count + Knives.currentKnife.Count > 0)
        {
            List<float> angles = Knives.knifeOnTarget.ConvertAll(k => Mathf.Repeat(k.angle, 360f));
            angles.Sort();
            float best = 0, target = 180;
            for (int i = 0; i < angles.Count; i++)
            {
                float next = i + 1 < angles.Count ? angles[i + 1] : angles[0] + 360;
                if (next - angles[i] > best)
                {
                    best = next - angles[i];
                    target = angles[i] + best / 2;
                }
            }
            At(target);
        }
    }
}
