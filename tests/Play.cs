using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh from empty PlayerPrefs, drives it through the host and
/// fails when a script logged an exception.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    static Play() => Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), $"santa-tests-{Environment.ProcessId}.txt"));

    protected Play()
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        // Statics that a new run of the program would start without.
        TitleMenu.ShopIsOpen = false;
        SceneManager.setLastLevel(null);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.DoesNotContain("[Exception]", log.ToString());
    }

    protected string Log => log.ToString();

    protected static void Menu()
    {
        Host.Start();
        Wait(0.1f);
    }

    /// <summary>waves: false stops the wave maker, so only the test's own enemies come out.</summary>
    protected static void Game(string level = "lapland", bool tutorialDone = true, bool waves = true)
    {
        PlayerPrefs.SetString("level", level);
        if (tutorialDone) PlayerPrefs.SetString("TutorialDone", "y");
        Menu();
        Click("GotoGame");
        Wait(0.1f);
        if (!waves) GameControl.GamePlaying = false;
    }

    protected static void Wait(float seconds) => Host.Wait(seconds);
    protected static void Click(string name) => Host.Do("click " + name);
    protected static GameObject Find(string name) => Host.Find(name);
    protected static bool Active(string name) => Find(name)?.activeInHierarchy == true;
    protected static string Text(string name) => Find(name).GetComponent<UILabel>().text;
    protected static float Alpha(string name) => Find(name).GetComponent<TweenAlpha>().value;
    protected static float Slider(string name) => Find(name).GetComponent<UISlider>().value;
}
