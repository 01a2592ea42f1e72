// The start: does the engine's part, loading the scenes and giving a user's input, and plays a
// level from the menu to its results and on into the next level.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Frame();
        Console.WriteLine("Scene " + Application.loadedLevel + " (menu): GameManager " + (SC_GameManager.instance != null ? "loaded" : "missing"));
        SC_GameManager.instance.LoadLastLevel();
        Scenes.Frames(2);
        Console.WriteLine("Scene " + Application.loadedLevel + " (Lvl1): inventory " + Counts());

        Place("GrandE", new Vector3(0, 0, -2));
        Place("PetitE", new Vector3(-3, 1, -2));
        Place("DoublePetitE", new Vector3(9, 0, 0));
        Place("DoublePetitE", new Vector3(2, 0, 0));
        Place("PetitE", new Vector3(-6, -3, -2));
        Scenes.Board.LastEngrenage();
        Scenes.Frames(3);
        Console.WriteLine("Undo: inventory " + Counts());
        Scenes.Level.SwapCam();
        Scenes.Frames(60);
        Console.WriteLine("View swapped: side " + Scenes.Pivot.side);
        Place("PetitE", new Vector3(3, 0, 2));
        Console.WriteLine("Objective gear turning: " + Scenes.Objective.GetComponent<RotateEngrenage>().enabled);

        Scenes.WaitForButtons();
        // The best score counts up for two seconds after the buttons show.
        Scenes.Frames(110);
        Console.WriteLine("Results: time " + Scenes.Level.TimeText.text + ", undos " + Scenes.Level.ReturnText.text + ", gears used " + Scenes.Level.GearsUseText.text
            + ", score " + Scenes.Level.ScoreText.text + ", best " + Scenes.Level.BestScoreText.text + "; buttons shown " + Scenes.LevelMenu.nextLevelButton.activeSelf);

        SC_GameManager.instance.LoadNextLevel();
        Scenes.Frames(2);
        Console.WriteLine("Scene " + Application.loadedLevel + " (Lvl2): inventory " + Counts());
    }

    // Drags a gear and tells its outcome by the sound that played.
    static void Place(string tag, Vector3 to)
    {
        SC_GameManager manager = SC_GameManager.instance;
        int wall = manager.impossibleWallSound.playCount;
        int wheel = manager.impossibleWheelSound.playCount;
        int placed = manager.wheelSound.playCount;
        Scenes.Drag(tag, to);
        string outcome = manager.impossibleWallSound.playCount > wall ? "discarded off the board"
            : manager.impossibleWheelSound.playCount > wheel ? "rejected"
            : manager.wheelSound.playCount > placed ? "placed" : "not spawned";
        Console.WriteLine(tag + " to " + to + ": " + outcome + "; inventory " + Counts());
    }

    static string Counts()
    {
        string counts = "";
        foreach (string tag in Scenes.Tags)
            counts += tag + " " + Scenes.Inventory[tag].GetComponent<Text>().text + " ";
        return counts.Trim();
    }
}
