/*
 * Runs the game manager through whole scene loads. Each test loads a scene with the LevelTest
 * helpers and drives the engine frame by frame with Scenes.Frames or Engine.Frame. It then checks
 * Application.loadedLevel, the key and values of the last recorded event, PlayerPrefs, or
 * component state. A requested load is only checked after two frames have passed.
 */
using UnityEngine;
using Xunit;

public class ManagerTests : LevelTest
{
    [Fact]
    public void LoaderMakesOneManagerThatLivesAcrossScenes()
    {
        // Set before the first load, so the manager that scene creates can read it; the value 1 is
        // expected to give english true.
        PlayerPrefs.SetInt("Language", 1);
        Load(0);
        SC_GameManager first = Manager;
        Assert.NotNull(first);
        Assert.True(first.english);

        Load(3);
        Assert.Same(first, Manager);
        Assert.True(first.gameObject);

        // A second manager copy is expected to be gone after one frame, because Destroy acts only
        // at the end of the frame, while the first one stays Manager.
        GameObject second = Object.Instantiate(Scenes.GameManager);
        Engine.Frame();
        Assert.False(second);
        Assert.Same(first, Manager);
    }

    [Fact]
    public void LevelsLoadByNumberByNameAndInTurn()
    {
        Load(0);
        Manager.LoadLevel(2);
        // LoadLevel(2) is expected to reach scene index 4, and Lvl1 index 3, so level n sits at
        // index n + 2.
        Scenes.Frames(2);
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal("LevelSelectionner", LastEvent().Key);
        Assert.Equal(2, LastEvent().Value["Lvlplay"]);

        Manager.LoadLevelExact("Lvl1");
        Scenes.Frames(2);
        Assert.Equal(3, Application.loadedLevel);

        // Quitting before the next level starts still resumes there.
        Manager.LoadNextLevel();
        // From Lvl1, which is level 1 at index 3, LastLevel must already read 2 before any frame
        // runs.
        Assert.Equal(2, PlayerPrefs.GetInt("LastLevel"));
        Scenes.Frames(2);
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal("NextLevel", LastEvent().Key);
        Assert.Equal(1, LastEvent().Value["LvlBefore"]);
        Assert.Equal(2, LastEvent().Value["PlayNextlvl"]);

        // Two reloads inside one frame are expected to report a restart count of 2 as a float.
        Manager.ReloadLevel();
        Manager.ReloadLevel();
        Scenes.Frames(2);
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal("NunberRestartByLvl", LastEvent().Key);
        Assert.Equal(2f, LastEvent().Value["RestartNumber"]);

        Manager.LoadLevel(1);
        Scenes.Frames(2);
        // After LoadLevel(1) has reached index 3, LoadLastLevel must return to that same level.
        Manager.LoadLastLevel();
        Scenes.Frames(2);
        Assert.Equal(3, Application.loadedLevel);

        // After the last scene, play goes back to index 0.
        Manager.LoadLevel(2);
        Scenes.Frames(2);
        Manager.LoadNextLevel();
        Scenes.Frames(2);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void SoundStatusReachesTheListenerWhenASceneStartsAndResetClearsProgress()
    {
        Load(4);
        // The toggle leaves the listener at 1, and 0 is only applied when the reloaded scene
        // starts.
        Manager.ToggleSoundStatus();
        Assert.Equal(1f, AudioListener.volume);
        Manager.ReloadLevel();
        Scenes.Frames(2);
        Assert.Equal(0f, AudioListener.volume);

        PlayerPrefs.SetFloat("highscore2", 700);
        Manager.ResetProgress();
        Assert.Equal(0f, PlayerPrefs.GetFloat("highscore2"));
        // LastLevel is gone too, so the last level falls back to Lvl1.
        Manager.LoadLastLevel();
        Scenes.Frames(2);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void ViewSwapsByButtonByManagerAndByTheFKey()
    {
        Load(3);
        Scenes.Level.SwapCam();
        Assert.True(Scenes.Pivot.side);
        // Sixty frames let the turn finish. A quaternion y of about plus or minus 1 is a half turn
        // about y, and the later w of about 1 is no turn at all.
        Scenes.Frames(60);
        Assert.Equal(1f, Mathf.Abs(Scenes.Pivot.transform.localRotation.y), 3);

        Manager.RotateSwap();
        Assert.False(Scenes.Pivot.side);
        Scenes.Frames(60);
        Assert.Equal(1f, Mathf.Abs(Scenes.Pivot.transform.localRotation.w), 3);

        // A single frame with F held must flip side back to true.
        Engine.PressKey("f");
        Engine.Frame();
        Assert.True(Scenes.Pivot.side);
    }

    [Fact]
    public void EachSoundPlaysTheManagersSource()
    {
        Load(3);
        SC_RotateCamera sounds = Scenes.Pivot;
        sounds.PlayButtonSound();
        sounds.PlayCancelSound();
        sounds.PlayResetSound();
        sounds.PlayWheelSound();
        sounds.PlayImpossibleWallSound();
        sounds.PlayImpossibleWheelSound();
        sounds.PlayObjectiveSound();
        sounds.PlayLvlCompleteSound();
        // Each of the eight Play calls must reach its own source exactly once.
        foreach (AudioSource source in new[] { Manager.buttonSound, Manager.cancelSound, Manager.resetSound, Manager.wheelSound,
            Manager.impossibleWallSound, Manager.impossibleWheelSound, Manager.objectiveSound, Manager.lvlCompleteSound })
            Assert.Equal(1, source.playCount);
    }

    [Fact]
    public void EffectsRemoveThemselvesOnceTheirParticlesDie()
    {
        Load(3);
        GameObject good = Object.Instantiate(Scenes.GoodEngrFx);
        GameObject bad = Object.Instantiate(Scenes.BadEngrFx);
        GameObject looping = Object.Instantiate(Scenes.GoodEngrFx);
        // A looping system never ends on its own, so this copy must outlive the other two.
        looping.GetComponent<ParticleSystem>().loop = true;
        Scenes.Frames(10);
        Assert.True(good);
        Assert.True(bad);
        Assert.NotEqual(0f, bad.transform.rotation.z);

        // After 60 frames in all, only the non-looping effects have destroyed themselves.
        Scenes.Frames(50);
        Assert.False(good);
        Assert.False(bad);
        Assert.True(looping);
    }

    [Fact]
    public void BackgroundFollowsThePointerAndTheCameraRendersDepth()
    {
        Load(3);
        // The pointer is put on the screen point of world (3, -2, 0), and the background's
        // material is expected to hold those world coordinates to three decimals.
        Input.mousePosition = Scenes.MainCamera.WorldToScreenPoint(new Vector3(3, -2, 0));
        Engine.Frame();
        Material material = Scenes.Background.GetComponent<Renderer>().material;
        Assert.Equal(3f, material.GetFloat("_MouseX"), 3);
        Assert.Equal(-2f, material.GetFloat("_MouseY"), 3);
        Assert.Equal(DepthTextureMode.Depth, Scenes.MainCamera.depthTextureMode);
    }
}
