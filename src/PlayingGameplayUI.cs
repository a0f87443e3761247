/*
 * Counts collected points for the gameplay screen and hands the kick controller to its
 * PerfectText. OnEnable subscribes to onPointCollected and resets the count, and OnDisable
 * unsubscribes, so the count covers one enabled period.
 */
using Assets.Scripts.CoreUI.Databinding;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;


using UnityEngine;


public class PlayingGameplayUI : ObservableBehaviour
{
    private int pointCount;

    public PerfectText PerfectText;

    public Color FocusColor
    {
        get
        {
            // Purple while the Focus booster is activated, orange otherwise; the color is
            // recomputed on every read.
            return FocusBoosterActivated
                ? new Color(0.5686275f, 0.32941177f, 0.9764706f) // Purple
                : new Color(1f, 0.68235296f, 0f); // Orange
        }
    }
    public bool FocusBoosterActivated { get { return ShopManager.instance.GetBooster(BoosterType.Focus).Activated; } }
    public int PointCount
    {
        get { return this.pointCount; }
        private set
        {
            this.pointCount = value;
            this.NotifyProperty("PointCount", this.PointCount);
        }
    }



    protected override void Awake()
    {
        base.Awake();
        // Requires GameController.instance and the PerfectText reference to be set at Awake.
        this.PerfectText.Init(GameController.instance.DefaultKickAnimController);
    }

    public void OnEnable()
    {
        if (GameController.instance != null)
        {
            GameController.instance.onPointCollected += this.OnPointCollected;
        }
        // A new round starts from zero, announced so bound labels show it.
        this.PointCount = 0;
    }

    public void OnDisable()
    {
        if (GameController.instance != null)
        {
            GameController.instance.onPointCollected -= this.OnPointCollected;
        }
    }

    public void OnPointCollected()
    {
        this.PointCount++;
    }
}
