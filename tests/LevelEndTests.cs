/*
 * Checks the end of level 3 once Solve connects the motor to the objective. The tests cover the
 * end panel, the sounds and buttons, the score and time sent in the Resultat Level event, the
 * texts shown, and the high score stored in PlayerPrefs under highscore1.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelEndTests : LevelTest
{
    [Fact]
    public void ReachingTheObjectiveEndsTheLevelWithVictoryResultsAndButtons()
    {
        Load(3);
        Solve();
        Scenes.Frames(2);
        Assert.True(Scenes.EndPanel.GoScreenScore);
        Assert.True(Scenes.Board.Findeniveau);
        Assert.True(Scenes.EndPanel.GetComponent<Canvas>().enabled);
        Assert.Equal(1, Manager.objectiveSound.playCount);
        Assert.Equal(1, Manager.lvlCompleteSound.playCount);
        // At this point the next-level button is not active; retry and menu become active only
        // after WaitForButtons.
        Assert.False(Scenes.LevelMenu.nextLevelButton.activeSelf);
        Scenes.Frames(30);
        // Thirty frames later the panel has scaled up to one.
        Assert.Equal(Vector3.one, Scenes.EndPanel.transform.localScale);

        Scenes.WaitForButtons();
        Assert.True(Scenes.LevelMenu.retryButton.activeSelf);
        Assert.True(Scenes.LevelMenu.menuButton.activeSelf);
        // The objective sound is not repeated while waiting for the buttons.
        Assert.Equal(1, Manager.objectiveSound.playCount);
        KeyValuePair<string, IDictionary<string, object>> results = LastEvent();
        Assert.Equal("Resultat Level", results.Key);
        float time = (float)results.Value["Time"];
        float score = (float)results.Value["Score"];
        // The score is 1000 / time * 20; the time shown is cut to whole seconds.
        Assert.InRange(score, 20000 / (time + 1), 20000 / time);
        Assert.Equal(time.ToString("00") + "s", Scenes.Level.TimeText.text);
        Assert.Equal(score.ToString("00"), Scenes.Level.ScoreText.text);
        Assert.Equal("00", Scenes.Level.ReturnText.text);
        // Solve used three gears, shown as 03 and logged as 3.
        Assert.Equal("03", Scenes.Level.GearsUseText.text);
        Assert.Equal(3f, results.Value["GearsUse"]);
        Assert.Equal(score, PlayerPrefs.GetFloat("highscore1"));

        // After 110 more frames, the best-score text shows the new high score and the time text is
        // unchanged.
        Scenes.Frames(110);
        Assert.Equal(score.ToString("00"), Scenes.Level.BestScoreText.text);
        Assert.Equal(time.ToString("00") + "s", Scenes.Level.TimeText.text);
    }

    [Fact]
    public void ScoreHasAFloorThenLosesPointsPerUndoAndTheBestIsKeptUnlessBeaten()
    {
        PlayerPrefs.SetFloat("highscore1", 600);
        Load(3);
        // Fifty seconds gives 1000 / 50 * 20 = 400, raised to the floor of 500.
        Scenes.Frames(2500);
        // Placing a gear and undoing it adds one return to the level's count.
        Put("PetitE", new Vector3(-6, -3, -2));
        Scenes.Board.LastEngrenage();
        Scenes.Frames(3);
        Solve();
        Scenes.WaitForButtons();
        Scenes.Frames(110);

        // 490 is the floor of 500 less ten for the single undo.
        Assert.Equal(490f, LastEvent().Value["Score"]);
        Assert.Equal(1f, LastEvent().Value["NbReturn"]);
        Assert.Equal("490", Scenes.Level.ScoreText.text);
        Assert.Equal("01", Scenes.Level.ReturnText.text);
        // 490 does not beat the stored 600, so the stored high score and the best-score text stay
        // at 600.
        Assert.Equal(600f, PlayerPrefs.GetFloat("highscore1"));
        Assert.Equal("600", Scenes.Level.BestScoreText.text);
    }
}
