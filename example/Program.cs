// The start: plays the engine's part. It registers the scenes, loads MainMenu, then reads commands from
// standard input (click NAME, enter NAME, exit NAME, drag NAME DX DY, wait SECONDS, quit) and after each
// prints one line: scene, menu state, selected object, texts shown, and in a level lives, mana and gold.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene("MainMenu");
        Engine.RunFrames(0.1f);
        Console.WriteLine(Status());

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            string error = Run(words);
            Console.WriteLine(error ?? Status());
        }
    }

    /// <summary>Carries out one command; returns what went wrong, or null.</summary>
    public static string Run(string[] words)
    {
        if (words[0] == "wait" && words.Length == 2)
        {
            Engine.RunFrames(float.Parse(words[1], CultureInfo.InvariantCulture));
            return null;
        }
        if (words.Length < 2) return "unknown command: " + string.Join(" ", words);

        GameObject target = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == words[1] && Shown(g.transform));
        if (target == null) return "no active object is named " + words[1];

        if (words[0] == "click" && target.GetComponent<Button>() != null)
        {
            // A click selects the button, as the event system does, then calls its onClick list.
            EventSystem.current.SetSelectedGameObject(target);
            target.GetComponent<Button>().onClick.Invoke();
        }
        else if ((words[0] == "enter" || words[0] == "exit") && GameObject.FindGameObjectWithTag("Player") != null)
        {
            Engine.Touch(target, GameObject.FindGameObjectWithTag("Player"), words[0] == "enter");
        }
        else if (words[0] == "drag" && words.Length == 4 && target.GetComponent<IDragHandler>() != null)
        {
            PointerEventData drag = new PointerEventData(EventSystem.current);
            drag.delta = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
            target.GetComponent<IDragHandler>().OnDrag(drag);
        }
        else return "cannot " + words[0] + " " + words[1];

        Engine.RunFrames(Engine.frameDuration);
        return null;
    }

    /// <summary>Whether no canvas group above hides the object or blocks its clicks.</summary>
    public static bool Shown(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && (group.alpha == 0f || !group.blocksRaycasts)) return false;
        }
        return true;
    }

    public static string Status()
    {
        string status = "scene=" + SceneManager.GetActiveScene().name;
        GuiManagerMainMenu menu = Object.FindObjectOfType<GuiManagerMainMenu>();
        if (menu != null) status += " state=" + menu.menuState;
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        status += " selected=" + (selected != null ? selected.name : "none");
        status += " texts=[" + string.Join(", ", Object.FindObjectsOfType<Text>().Where(t => t.text != string.Empty && Shown(t.transform)).Select(t => t.text)) + "]";
        GameManager game = Object.FindObjectOfType<GameManager>();
        if (game != null) status += " lives=" + game.lifeCount + " mana=" + game.manaCount + " gold=" + game.goldCountTotal;
        return status;
    }
}
