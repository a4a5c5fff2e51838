/*
 * Plays Endless with the tutorial switched on. It checks where tutorial obstacles appear, that
 * reaching one pauses play instead of killing the player, and which dodge direction LevelManager
 * chooses. While the tutorial pause holds, only the movement shown by the hand icon resumes play
 * and clears the shown direction.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
    [Fact]
    public void TutorialObstaclesCoverOneLane()
    {
        ToEndless(tutorial: true);
        GM.Player.GetComponent<Collider2D>().enabled = false;
        Assert.True(LevelManager.Instance.IsPlayingTutorial);
        int checks = 0;
        // Steps for at most 40 s until the tutorial ends. Every tagged obstacle must be a non-seal
        // at x 0 or ±2.5, and checks > 0 proves at least one obstacle was seen.
        for (int i = 0; i < 60 * 40 && LevelManager.Instance.IsPlayingTutorial; i++)
        {
            Engine.Step();
            foreach (string tag in new[] { "Walrus", "Seal", "IceWall", "Water" })
                foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
                {
                    Assert.NotEqual("Seal", tag);
                    float x = Math.Abs(go.transform.position.x);
                    Assert.True(x == 0 || x == 2.5f, tag + " at x " + go.transform.position.x);
                    checks++;
                }
        }
        Assert.False(LevelManager.Instance.IsPlayingTutorial);
        Assert.True(checks > 0);
    }

    [Fact]
    public void HittingObstaclePausesAndOnlyShownDodgeResumes()
    {
        ToEndless(tutorial: true);
        // After moving left, a wall placed ahead at x -2.5 triggers the tutorial pause rather than
        // death, and shows Right as the dodge.
        Press(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Ahead(LevelManager.Instance.IceWall[0], -2.5f);
        RunUntil(() => GM.PauseState == PauseType.Tutorial, 2f);
        Assert.False(GM.PlayerDead);
        Assert.Equal(CorrectTutorialInput.Right, GM.tutorialHand.CorrectMovement);
        float y = GM.pm.MyTransform.position.y;
        Engine.Run(0.5f);
        Assert.Equal(y, GM.pm.MyTransform.position.y);
        Assert.True(Engine.Find("HandIcon").GetComponent<SpriteRenderer>().enabled);
        // The wrong key keeps the pause. The shown key ends it, moves the target to 0 and hides
        // the hand.
        Press(KeyCode.LeftArrow);
        Assert.Equal(PauseType.Tutorial, GM.PauseState);
        Press(KeyCode.RightArrow);
        Assert.Equal(PauseType.None, GM.PauseState);
        Assert.Equal(0f, GM.pm.TargetLane);
        Assert.Equal(CorrectTutorialInput.None, GM.tutorialHand.CorrectMovement);
        Assert.False(Engine.Find("HandIcon").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void MidLaneWallCanBeDodgedWithTheKeyShown()
    {
        ToEndless(tutorial: true);
        Ahead(LevelManager.Instance.IceWall[2], 0);
        RunUntil(() => GM.PauseState == PauseType.Tutorial, 2f);
        // A middle-lane wall is recorded as lane 0. The shown direction's key must land on -2 or 2
        // and get past the wall alive.
        Assert.Equal(0f, LevelManager.Instance.LatestObstacleLane);
        bool left = GM.tutorialHand.CorrectMovement == CorrectTutorialInput.Left;
        Press(left ? KeyCode.LeftArrow : KeyCode.RightArrow);
        Assert.Equal(PauseType.None, GM.PauseState);
        Assert.Equal(left ? -2f : 2f, GM.pm.TargetLane);
        Engine.Run(1f);
        Assert.False(GM.PlayerDead);
    }

    [Fact]
    public void DodgeDirectionAwayFromSideOrTowardNearerSide()
    {
        ToEndless();
        LevelManager lm = LevelManager.Instance;
        // A side obstacle gives the dodge away from it and records its lane. A middle one gives
        // the side the player leans toward: x 0.5 gives Right and -0.5 gives Left.
        Assert.Equal(CorrectTutorialInput.Left, lm.DetermineTutorialDirection(2f));
        Assert.Equal(2f, lm.LatestObstacleLane);
        Assert.Equal(CorrectTutorialInput.Right, lm.DetermineTutorialDirection(-2f));
        GM.Player.transform.position = new Vector3(0.5f, 0, -1);
        Assert.Equal(CorrectTutorialInput.Right, lm.DetermineTutorialDirection(0f));
        GM.Player.transform.position = new Vector3(-0.5f, 0, -1);
        Assert.Equal(CorrectTutorialInput.Left, lm.DetermineTutorialDirection(0f));
    }
}
