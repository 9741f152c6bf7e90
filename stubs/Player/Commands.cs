// Stands in for the Unity player (scenes built in code): the typed commands a player uses (wait, tap, click, drag, screen).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    public static void Run(string line)
    {
        string[] parts = line.Trim().Split((char[])null, 2, System.StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Host.Output("unknown command");
                    return;
                }
                Host.Wait(seconds);
                break;
            case "tap":
                Host.Tap();
                Host.Step();
                break;
            case "click":
                Click(arg);
                break;
            case "drag":
                Drag(arg);
                break;
            case "screen":
                Screen();
                break;
            default:
                Host.Output("unknown command");
                break;
        }
    }

    static void Click(string path)
    {
        GameObject go = Host.FindPath(path);
        Host.Output((go != null && Host.Click(go) ? "clicked " : "nothing to click at ") + path);
        Host.Step();
    }

    static void Drag(string arg)
    {
        string[] paths = arg.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        if (paths.Length != 2)
        {
            Host.Output("unknown command");
            return;
        }
        GameObject from = Host.FindPath(paths[0]);
        GameObject to = Host.FindPath(paths[1]);
        if (from == null || to == null || !from.activeInHierarchy || !to.activeInHierarchy)
        {
            Host.Output("nothing to drag at " + (from == null || !from.activeInHierarchy ? paths[0] : paths[1]));
            return;
        }
        Host.Drag(from, to);
        Host.Output("dragged " + paths[0] + " to " + paths[1]);
    }

    // What a player sees: the open panels, every visible text and button, and the game's state.
    static void Screen()
    {
        Host.Output("scene: " + SceneManager.GetActiveScene().name);
        GameObject canvas = GameObject.Find("MainCanvas");
        if (canvas != null)
        {
            var panels = new List<string>();
            foreach (Transform child in canvas.transform)
            {
                if (child.gameObject.activeSelf && System.Array.IndexOf(Scenes.Panels, child.name) >= 0)
                {
                    panels.Add(child.name);
                }
            }
            Host.Output("panels: " + string.Join(", ", panels));
        }
        foreach (GameObject root in Host.Roots())
        {
            Show(root.transform, root.name);
        }
        Host.Output("state: " + Global.GameState);
        if (Global.GameState != GAME_STATE.Wait && Global.GameState != GAME_STATE.OnSettlement)
        {
            GameManager game = Global.Singleton.m_GameManager;
            if (game.pieceManager.pieceCount > 0)
            {
                Host.Output("stage " + (game.pieceManager.currentStage + 1)
                    + ", piece " + Mathf.Min(game.pieceManager.currentPiece + 1, game.pieceManager.pieceCount) + "/" + game.pieceManager.pieceCount
                    + ", knives left " + (game.knifeManager.currentKnifeCount + game.knifeManager.currentKnife.Count));
            }
        }
    }

    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled && text.text.Length > 0)
        {
            Host.Output(path + ": " + text.text.Replace("\n", "\\n"));
        }
        Button button = t.GetComponent<Button>();
        if (button != null && button.enabled)
        {
            Image image = t.GetComponent<Image>();
            string sprite = image != null && image.sprite != null ? ", " + image.sprite.name : "";
            Host.Output(path + " [button" + (button.interactable ? "" : ", not interactable") + sprite + "]");
        }
        // Tagged icons (the menu's weapons and skills) are clicked by name.
        Image icon = t.GetComponent<Image>();
        if (icon != null && !t.CompareTag("Untagged"))
        {
            Host.Output(path + " [" + t.tag + (icon.sprite != null ? ", " + icon.sprite.name : "") + "]");
        }
        foreach (Transform child in t)
        {
            Show(child, path + "/" + child.name);
        }
    }
}
