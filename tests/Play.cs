/*
 * Test harness around the game's Host. Boot empties the game's static state by reflection, then
 * resets the int statics and recorders the sweep misses. It captures console output and boots into
 * a new temporary save folder, and Start then runs the Splash scene. Since everything here is
 * static, the assembly attribute runs the tests one at a time.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game afresh for a test through the example's Host: the game's singletons and static
/// lists emptied, a new save folder, and what it prints kept in Output.
/// </summary>
static class Play
{
    public static StringWriter Output;

    public static void Boot(Action<datamanager.Setting> configure = null)
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type held = field.FieldType;
                // Constants and readonly fields are kept, and statics of open generic types are
                // skipped because reflection cannot read them.
                if (field.IsLiteral || field.IsInitOnly || type.IsGenericTypeDefinition) continue;
                // && binds before ||, so fields holding the game's own classes or any Unity object
                // are nulled and their singletons rebuild. Other dictionaries and growable lists
                // are emptied in place, while arrays and value fields keep their contents.
                if (held.Assembly == type.Assembly && held.IsClass || typeof(UnityEngine.Object).IsAssignableFrom(held)) field.SetValue(null, null);
                else if (field.GetValue(null) is IDictionary dictionary) dictionary.Clear();
                else if (field.GetValue(null) is IList list && !list.IsFixedSize) list.Clear();
            }
        }
        GamePlayScreen.mLevel = 1;
        LevelObj.SetSpoonType(0);
        AndroidJavaObject.calls.Clear();
        Application.openedURLs.Clear();
        Application.quitRequested = false;
        Application.platform = RuntimePlatform.Android;
        Output = new StringWriter();
        Console.SetOut(Output);
        // A new GUID folder per boot keeps saves from one test out of the next.
        Host.Boot(Path.Combine(Path.GetTempPath(), "spoon-tests", Guid.NewGuid().ToString("N")));
        // No random interstitial unless a test asks for one.
        datamanager.DataMgr.GetInstance().mSetting.time_show_ad = 0;
        configure?.Invoke(datamanager.DataMgr.GetInstance().mSetting);
    }

    /// <summary>Boots and runs the Splash scene, whose GameManager starts everything.</summary>
    public static void Start(Action<datamanager.Setting> configure = null)
    {
        Boot(configure);
        SceneManager.LoadScene("Splash");
        Engine.Run(0.1f);
    }

    public static GamePlayScreen Stage(int level)
    {
        GamePlayScreen.mLevel = level;
        SceneManager.LoadScene("GamePlay");
        Engine.Run(0.1f);
        return GameObject.Find("MainObject").GetComponent<GamePlayScreen>();
    }

    public static void Touch(GameObject spoon, GameObject other)
    {
        spoon.SendMessage("OnCollisionEnter2D", new Collision2D(other.GetComponent<Collider2D>(), new Vector2(0, -2)));
    }

    public static int Calls(string text)
    {
        // This is a substring count, so a short text such as a method name counts that method's
        // calls with any arguments.
        return AndroidJavaObject.calls.FindAll(call => call.Contains(text)).Count;
    }

    public static void Click(string name)
    {
        GameObject.Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }
}
