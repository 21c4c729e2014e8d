/*
 * Base for UI tests that drive the game with simulated frames and Program.Run commands. The
 * constructor gives each test a fresh temp save folder, a Linux desktop platform without touch, a
 * reset engine and ads, and registered scenes. Tests then load a scene, click, enter, exit or
 * drag, and inspect objects, the active scene and menu state. Parallel runs are off because this
 * setup changes static state.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with its own save folder and the example's scenes.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        // A new Guid keeps each test's saves apart.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "platformer-tests", Guid.NewGuid().ToString());
        Application.platform = RuntimePlatform.LinuxPlayer;
        Input.touchSupported = false;
        Engine.Reset();
        AdsStandIn.Reset();
        Scenes.RegisterAll();
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // Running 0.05 seconds of frames lets the new scene's objects exist before tests look them
        // up.
        Wait(0.05f);
    }

    protected static void Wait(float seconds) { Engine.RunFrames(seconds); }

    protected static void Click(params string[] names)
    {
        // Each command must return null, or the test fails.
        foreach (string name in names) Assert.Null(Program.Run(new[] { "click", name }));
    }

    protected static void Enter(string name, bool enter = true)
    {
        Assert.Null(Program.Run(new[] { enter ? "enter" : "exit", name }));
    }

    protected static void Drag(string name, int dx, int dy)
    {
        Assert.Null(Program.Run(new[] { "drag", name, dx.ToString(), dy.ToString() }));
    }

    protected static GameObject Find(string name)
    {
        // Returns the first name match among all Transforms, or null, so Find<T> throws on a
        // missing name.
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    protected static T Find<T>(string name) { return Find(name).GetComponent<T>(); }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    protected static GameManager Game { get { return GameManager.Instance; } }

    protected static GuiManagerMainMenu.MenuState MenuState { get { return GuiManagerMainMenu.Instance.menuState; } }

    /// <summary>
    /// Null when nothing is selected.
    /// </summary>
    protected static string Selected { get { return UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject?.name; } }
}
