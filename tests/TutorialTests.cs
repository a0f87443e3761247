/*
 * Check tutorial hints: the text and offsets each hint shows and the near-zero time scale while a
 * hint waits for a circle tap. The tests also cover the switch to the perfect-circle hint, hints
 * used once and remembered across starts, the disabled tutorial and the click lock.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
    static TutorialManager Tutorial { get { return TutorialManager.instance; } }

    [Fact]
    public void CircleHintPausesUntilTheCircleTapThenGivesWayToThePerfectHint()
    {
        Start();
        Tutorial.FireHint(TutorialState.NormalCircle, new Vector3(540, 960, 0));
        Assert.True(Tutorial.HintIsVisible);
        Assert.Equal("Tap the circle when the ball reaches it!", Tutorial.HintText);
        // These are the offsets expected for a hint fired at 540, 960.
        Assert.Equal(new Vector3(400, 640, 0), Tutorial.TapOffset);
        Assert.Equal(new Vector3(0, 320, 0), Tutorial.HintOffset);
        EngineLoop.Run(0.5f);
        // After half a second the game is slowed to 0.000001 rather than stopped, and the circle
        // tap brings the time scale back to 1.
        Assert.Equal(0.000001f, Time.timeScale);

        InputManager.instance.CircleClicked();
        Assert.False(Tutorial.HintIsVisible);
        Assert.Equal(1f, Time.timeScale);

        Tutorial.FireHint(TutorialState.NormalCircle);
        Tutorial.UseHint();
        Tutorial.FireHint(TutorialState.NormalCircle);
        Tutorial.UseHint();
        // After two uses, the third normal-circle request, fired lower on screen, becomes the
        // perfect-circle hint and leaves the normal one marked used.
        Tutorial.FireHint(TutorialState.NormalCircle, new Vector3(540, 100, 0));
        Assert.Equal(TutorialState.PerfectCircle, Tutorial.currentState);
        Assert.Equal("Tap in the middle of the circle for a perfect kick!", Tutorial.HintText);
        Assert.Equal(new Vector3(0, 640, 0), Tutorial.HintOffset);
        Assert.True(Tutorial.GetHintIsUsed(TutorialState.NormalCircle));
        InputManager.instance.CircleClicked();

        Tutorial.FireHint(TutorialState.NormalCircle);
        // A used hint fires nothing and leaves no circle-click handler behind. Resetting a hint
        // clears its used flag.
        Assert.False(Tutorial.HintIsVisible);
        Assert.Null(InputManager.instance.OnCircleClicked);
        Tutorial.ResetHint(TutorialState.PerfectCircle);
        Assert.False(Tutorial.GetHintIsUsed(TutorialState.PerfectCircle));
    }

    [Fact]
    public void EachHintFiresOnceAndHoldsAtTheNextStart()
    {
        Start();
        Tutorial.FireHint(TutorialState.FocusMode);
        Assert.Equal("Focus mode slows the ball down. Use it wisely!", Tutorial.HintText);
        Tutorial.UseHint();
        Tutorial.FireHint(TutorialState.FocusMode);
        Assert.False(Tutorial.HintIsVisible);

        Start();
        // The used flag is kept across a start, while a hint never fired stays unused.
        Assert.True(Tutorial.GetHintIsUsed(TutorialState.FocusMode));
        Assert.False(Tutorial.GetHintIsUsed(TutorialState.Revival));
    }

    [Fact]
    public void DisabledTutorialFiresNothing()
    {
        Start();
        // The flag is turned off after start. Firing a hint then shows nothing, and the tutorial
        // reports itself not initialised.
        InitDataManager.instance.initData.gameConfig.TutorialEnabled = false;
        Tutorial.FireHint(TutorialState.Revival);
        Assert.False(Tutorial.HintIsVisible);
        Assert.False(Tutorial.IsInit);
    }

    [Fact]
    public void ALockedClickDoesNotResume()
    {
        Start();
        Tutorial.FireHint(TutorialState.NormalCircle);
        EngineLoop.Run(0.5f);
        // During the one-second lock, a circle tap keeps the hint and the slowed time; after 1.1
        // seconds, a tap resumes the game.
        Tutorial.StartCoroutine(Tutorial.LockClick(1f));
        InputManager.instance.CircleClicked();
        Assert.True(Tutorial.HintIsVisible);
        Assert.Equal(0.000001f, Time.timeScale);
        EngineLoop.Run(1.1f);
        InputManager.instance.CircleClicked();
        Assert.False(Tutorial.HintIsVisible);
        Assert.Equal(1f, Time.timeScale);
    }
}
