using System;
using UnityEngine;

/// <summary>
/// The player's animation context: shop poses, the shorts cloth, the ball, and the kick and point events.
/// </summary>
public class KickAnimContext : MonoBehaviour
{
    public enum ShopTriggers
    {
        shop_cap,
        shop_shoes,
        shop_shirt,
        shop_shorts
    }

    public bool IsDebug;
    public Cloth ShortsCloth;
    public GameObject Ball;
    public Animator Animator;

    public event Action<bool> CollectPoint;
    public Action<int, string> onKick;

    public void SetShopTrigger(ShopTriggers trigger)
    {
        Animator.SetTrigger(trigger.ToString());
    }

    /// <summary>
    /// Called by the gameplay when the ball is hit in a circle: perfect or not.
    /// </summary>
    public void PointCollected(bool perfect)
    {
        if (CollectPoint != null)
        {
            CollectPoint(perfect);
        }
    }
}
