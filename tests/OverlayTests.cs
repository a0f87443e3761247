/*
 * Check the gameplay overlay and the animator state behaviours: the per-round point count and its
 * binding updates, the perfect-point text, the claimable-achievement badge, the weighted ball
 * state choice and the cloth switch. Points are fed through the default kick controller while the
 * game state is moved by hand.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Items;
using UnityEngine;
using Xunit;
using ZenleRix;

public class OverlayTests : Play
{
    [Fact]
    public void PointsAreCountedPerRoundAndANewRoundShowsZero()
    {
        Start();
        var context = GameController.instance.DefaultKickAnimController;
        // This point comes before gameplay starts and must not show. The handler is attached only
        // afterwards, so the list holds just the in-round values.
        context.PointCollected(true);
        GameStateManager.GoToState(GameStateType.PlayingGameplay);
        var shown = new List<object>();
        Scene.PlayingGameplay.OnBindingUpdate += m => { if (m.Name == "PointCount") shown.Add(m.Value); };
        context.PointCollected(true);
        // A non-perfect point also counts, so the two calls give 2.
        context.PointCollected(false);
        Assert.Equal(2, Scene.PlayingGameplay.PointCount);

        GameStateManager.GoToState(GameStateType.FinishingGameplay);
        // A point during the finishing state adds no update, and entering a new round pushes 0,
        // giving the list 1, 2, 0.
        context.PointCollected(true);
        GameStateManager.GoToState(GameStateType.PlayingGameplay);
        Assert.Equal(new object[] { 1, 2, 0 }, shown);
        Assert.Equal(new Color(1f, 0.68235296f, 0f).ToString(), Scene.PlayingGameplay.FocusColor.ToString());
        ShopManager.instance.GetBooster(BoosterType.Focus).Activated = true;
        Assert.True(Scene.PlayingGameplay.FocusBoosterActivated);
    }

    [Fact]
    public void PerfectTextShowsOverTheBallOnAPerfectPointAndHides()
    {
        Start();
        GameStateManager.GoToState(GameStateType.PlayingGameplay);
        EngineLoop.Step();
        var text = Scene.PlayingGameplay.PerfectText;
        var context = GameController.instance.DefaultKickAnimController;
        // A perfect point shows the text at the ball's position; a non-perfect one hides it.
        context.PointCollected(true);
        Assert.True(text.Visible);
        Assert.Equal("Perfect!", text.Text);
        Assert.Equal(context.Ball.transform.position, text.transform.position);
        context.PointCollected(false);
        Assert.False(text.Visible);

        context.PointCollected(true);
        // The text stays through the finishing state and is hidden only on return to the menu.
        GameStateManager.GoToState(GameStateType.FinishingGameplay);
        Assert.True(text.Visible);
        GameStateManager.GoToState(GameStateType.MainMenu);
        Assert.False(text.Visible);
    }

    [Fact]
    public void BadgeCountsAchievementsReadyToClaim()
    {
        Start();
        var badge = (ClaimAchievementIndicator)Scene.Find(typeof(ClaimAchievementIndicator));
        var achievements = WindowManager.instance.GetWindow<WindowAchievements>().Achievements;
        achievements[0].Complete();
        achievements[1].Complete();
        // The badge shows the count as a string. Claiming both leaves nothing to claim and turns
        // its effect off.
        Assert.Equal("2", badge.AchievementsToClaim);
        achievements[0].Claim();
        Assert.Equal("1", badge.AchievementsToClaim);
        achievements[1].Claim();
        Assert.False(badge.ShowEffect);
    }

    [Fact]
    public void BallStatePicksByWeightAndKeepsTheTransitions()
    {
        Start();
        // The fixed seed makes the 1000 picks repeat, so the ranges hold from run to run.
        Random.InitState(7);
        var animator = Scene.BallAnimator;
        var behaviour = (SoccerballStateMachineBehaviour)animator.Behaviours[0];
        for (var i = 0; i < 1000; i++)
        {
            animator.EnterState();
            animator.UpdateState(0.5f);
            animator.UpdateState(0.95f);
            animator.UpdateState(0.97f);
            animator.ExitState();
        }
        var counts = animator.Triggers.GroupBy(t => t).ToDictionary(g => g.Key, g => g.Count());
        // With weights 6, 3 and 1 out of 10, 1000 picks expect about 600 juggles, 300 bounces and
        // 100 catches. The catch count is halved because each catch pick is expected to fire that
        // trigger twice.
        Assert.InRange(counts["Juggle"], 540, 660);
        Assert.InRange(counts["Bounce"], 250, 350);
        Assert.InRange(counts["Catch"] / 2, 70, 130);
        // Running the picks must leave the configured weights unchanged.
        Assert.Equal(new[] { 6, 3, 1 }, behaviour.PossibleTransitions.Select(t => t.Weight));
    }

    [Fact]
    public void ClothTurnsOffOnEnterAndOnOnExit()
    {
        Start();
        // Entering the player state turns the shorts cloth off, and leaving it turns the cloth
        // back on.
        Scene.PlayerAnimator.EnterState();
        Assert.False(GameController.instance.DefaultKickAnimController.ShortsCloth.enabled);
        Scene.PlayerAnimator.ExitState();
        Assert.True(GameController.instance.DefaultKickAnimController.ShortsCloth.enabled);
    }
}
