using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a reset engine with the start's prefabs and scenes registered.
public abstract class LevelTest
{
    protected LevelTest()
    {
        Engine.Reset();
        SC_GameManager.instance = null;
        RotateEngrenage.Init = false;
        Amplitude.Instance.events.Clear();
        Scenes.Register();
    }

    protected static SC_GameManager Manager { get { return SC_GameManager.instance; } }

    protected static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Scenes.Frames(2);
    }

    protected static KeyValuePair<string, IDictionary<string, object>> LastEvent()
    {
        return Amplitude.Instance.events[Amplitude.Instance.events.Count - 1];
    }

    // Puts a gear on the board, then lets the board check it.
    protected static GameObject Put(string tag, Vector3 position)
    {
        GameObject gear = Scenes.Preset(tag, position);
        Scenes.Frames(3);
        return gear;
    }

    // Connects the motor to the objective gear as the start does.
    protected static void Solve()
    {
        Scenes.Drag("GrandE", new Vector3(0, 0, -2));
        Scenes.Drag("DoublePetitE", new Vector3(2, 0, 0));
        Scenes.Level.SwapCam();
        Scenes.Frames(60);
        Scenes.Drag("PetitE", new Vector3(3, 0, 2));
    }
}
