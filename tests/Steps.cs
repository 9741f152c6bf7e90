using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's steps through the game: the main menu signed in, a started stage, aimed throws (wait
/// until the spot of the piece at an angle, clockwise from the piece's top, comes round to where knives
/// arrive, then tap) and a lost run.
/// </summary>
public static class Steps
{
    const int Lead = 3; // frames between the tap and the knife arriving

    public static PlayerData Data
    {
        get { return Play.Game.m_SaveManager.playerData; }
    }

    public static KnifeManager Knives
    {
        get { return Play.Game.m_GameManager.knifeManager; }
    }

    public static PieceManager Pieces
    {
        get { return Play.Game.m_GameManager.pieceManager; }
    }

    public static Piece Piece
    {
        get { return Pieces.GetCurrentPiece(); }
    }

    public static bool Active(string path)
    {
        return Play.Find(path).activeInHierarchy;
    }

    public static int Count(List<string> records, string what)
    {
        lock (records)
        {
            return records.FindAll(r => r.Contains(what)).Count;
        }
    }

    /// <summary>
    /// Past the splash and the sign-in menu (Get, then OK), on the main menu.
    /// </summary>
    public static void ToMenu(bool restart = false)
    {
        Play.Start(restart);
        Play.Run("wait 2.5", "click MainCanvas/SignInMenuPanel/GetButton", "click MainCanvas/SignInMenuPanel/OKButton");
    }

    /// <summary>
    /// Plays the saved stage (the save changed first by setUp) until the first knife is ready.
    /// </summary>
    public static void StartGame(Action<PlayerData> setUp = null)
    {
        ToMenu();
        if (setUp != null)
        {
            setUp(Data);
        }
        Play.Run("click MainCanvas/MainMenuPanel/PlayButton");
        UntilReady();
    }

    static float Gap(float a, float b)
    {
        return Mathf.Abs(Mathf.Repeat(b - a + 180f, 360f) - 180f);
    }

    static bool Ready()
    {
        List<Knife> current = Knives.currentKnife;
        return Global.GameState == GAME_STATE.OnGame && Piece != null && Piece.bReady && current.Count > 0
            && current.TrueForAll(k => k.knifeState == KnifeState.NOTUSE && k.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
    }

    public static void UntilReady()
    {
        for (int i = 0; i < 600 && !Ready(); i++)
        {
            Play.Run("wait 0.0167");
        }
    }

    /// <summary>
    /// Taps once the knife would land where when(landing angle, turn per frame) holds; returns the
    /// knife when it has stuck or failed.
    /// </summary>
    static Knife When(Func<float, float, bool> when)
    {
        float last = float.NaN;
        for (int i = 0; i < 1500; i++)
        {
            if (Ready())
            {
                float now = Mathf.Repeat(180f + Piece.transform.localEulerAngles.z, 360f);
                float step = float.IsNaN(last) ? 0 : Mathf.Repeat(now - last + 180f, 360f) - 180f;
                if (!float.IsNaN(last) && when(now + step * Lead, step))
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
        throw new InvalidOperationException("no knife came to throw");
    }

    /// <summary>
    /// Throws the next knife so that it arrives at the piece's angle a.
    /// </summary>
    public static Knife ThrowAt(float a)
    {
        return When((landing, step) => Gap(landing, a) <= Mathf.Abs(step) / 2 + 0.01f);
    }

    /// <summary>
    /// Throws every knife of the current piece, each well clear of the knives stuck in it.
    /// </summary>
    public static void ClearPiece()
    {
        UntilReady();
        Piece piece = Piece;
        while (Piece == piece && Knives.knifeList.Count + Knives.currentKnife.Count > 0)
        {
            float widest = 0;
            for (float x = 0; x < 360; x += 2)
            {
                widest = Mathf.Max(widest, Clearance(x));
            }
            When((landing, step) => Clearance(landing) >= Mathf.Min(25, widest - 3));
        }
    }

    static float Clearance(float x)
    {
        float min = 180;
        foreach (Knife k in Knives.knifeOnTarget)
        {
            min = Mathf.Min(min, Gap(k.angle, x));
        }
        return min;
    }

    /// <summary>
    /// Throws at a stuck knife, waits for the continue panel and declines it.
    /// </summary>
    public static void Lose()
    {
        ThrowAt(Knives.knifeOnTarget[0].angle);
        Play.Run("wait 3.1", "click MainCanvas/ResurrectionPanel/ThanksBtn", "wait 0.1");
    }
}
