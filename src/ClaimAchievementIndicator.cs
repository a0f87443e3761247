/*
 * Keeps a count of claimable achievements for data binding, recomputing it whenever an achievement
 * becomes ready to claim or is claimed.
 */
using System.Linq;
using Assets.Scripts.Core;
using Foundation.Databinding;
using UnityEngine;

public class ClaimAchievementIndicator : ObservableBehaviour
{
    private int achievementsToClaim;
    
    protected override void Awake()
    {
        base.Awake();
        Achievement.ReadyToClaim += OnAchievementUpdate;
        Achievement.Claimed += OnAchievementUpdate;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unsubscribing here stops the achievement events from calling Refresh on a destroyed
        // object.
        Achievement.ReadyToClaim -= OnAchievementUpdate;
        Achievement.Claimed -= OnAchievementUpdate;
    }

    private void OnAchievementUpdate(Achievement a)
    {
        Refresh();
    }

    public bool ShowEffect
    {
        get { return achievementsToClaim > 0; }
    }
    public string AchievementsToClaim
    {
        get { return achievementsToClaim.ToString(); }
    }

    [ContextMenu("Refresh")]
    public void Refresh()
    {
        var window = Singleton<WindowManager>.instance.GetWindow<WindowAchievements>();
        // Counts achievements in the achievements window whose claim is visible; if that window
        // isn't found the count is zero, so ShowEffect becomes false.
        achievementsToClaim = window != null ? window.Achievements.Count(a => a.ClaimIsVisible) : 0;
        NotifyProperty("ShowEffect", ShowEffect);
        NotifyProperty("AchievementsToClaim", AchievementsToClaim);
    }
}
