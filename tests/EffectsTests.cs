/*
 * Checks the visual effects by running the engine loop and counting GameObjects by name prefix. It
 * covers coin bursts when the coin count rises, each coin's tween out and then to the bank, the
 * booster star burst with its particle emissions, and the logo's sine wobble.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests : Play
{
    static int Alive(string prefix) { return EngineLoop.objects.Count(o => o.name.StartsWith(prefix)); }

    /// <summary>Runs the game and counts the distinct objects of that name seen.</summary>
    static int Spawned(string prefix, float seconds)
    {
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        // The loop runs seconds / 0.05 times, so 4 s gives 80 steps. An object counts only if it
        // exists at the end of some step, and the HashSet counts it once.
        for (var t = 0f; t < seconds; t += 0.05f)
        {
            EngineLoop.Step();
            seen.UnionWith(EngineLoop.objects.Where(o => o.name.StartsWith(prefix)));
        }
        return seen.Count;
    }

    [Fact]
    public void CoinGainBurstsAClampedCountThatReachesTheBank()
    {
        Start();
        var inventory = UserProfileManager.instance.CurrentUser.Inventory;
        AudioSource.Played.Clear();
        inventory.Coins += 10;
        // Gains of 10 and 500 give 30 and 100 coins, so the burst size is not the gain itself.
        // Every coin is gone by the end of each span.
        Assert.Equal(30, Spawned("Coin_", 4f));
        Assert.Equal(0, Alive("Coin_"));
        inventory.Coins += 500;
        Assert.Equal(100, Spawned("Coin_", 8f));
        Assert.Equal(0, Alive("Coin_"));
        // A loss spawns no coins but plays the spend sound, the third clip checked below.
        inventory.Coins -= 50;
        Assert.Equal(0, Spawned("Coin_", 1f));
        Assert.Equal(new[] { "HUD_Coin_Collect_Many", "HUD_Coin_Collect_Many", "HUD_Coin_Spend" },
            AudioSource.Played.Where(l => l.Contains("HUD_Coin")).Select(l => l.Split(' ')[2]));
    }

    [Fact]
    public void EachCoinTweensOutThenToTheBank()
    {
        Start();
        UserProfileManager.instance.CurrentUser.Inventory.Coins += 1;
        EngineLoop.Step();
        var coin = EngineLoop.objects.First(o => o.name.StartsWith("Coin_"));
        // Reads the private args table of the coin's iTween to get the target of its outward move.
        var target = (Vector3)((System.Collections.Hashtable)typeof(iTween).GetField("args", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(coin.GetComponent<iTween>()))["position"];
        // Positions are compared through ToString, so to two decimals. By 0.55 s the coin is at
        // the outward target, and 1.3 s later it is at the CoinAddBinder.
        EngineLoop.Run(0.55f);
        Assert.Equal(target.ToString(), coin.transform.position.ToString());
        EngineLoop.Run(1.3f);
        Assert.Equal(Scene.CoinAddBinder.transform.position.ToString(), coin.transform.position.ToString());
    }

    [Fact]
    public void BoosterBurstEmitsOncePerParticle()
    {
        Start();
        Scene.BoosterParticles.ParticleQuantity = 5;
        Scene.BoosterParticles.ParticleSpawnPerStar = 2;
        Scene.BoosterParticles.SpawnParticles(new Vector3(500, 500, 0));
        Assert.Equal(5, Spawned("Star_", 2.5f));
        Assert.Equal(0, Alive("Star_"));
        // Five stars, each emitting 2 particles: 5 × 2 = 10.
        Assert.Equal(10, Scene.BoosterParticles.pSystem.emitted);
    }

    [Fact]
    public void VibrateFollowsTheSine()
    {
        Start();
        EngineLoop.Run(0.35f);
        // The logo's z angle must equal sin(2 × Time.time) × 10 to four decimals, whatever
        // Time.time is after 0.35 s.
        Assert.Equal(Mathf.Sin(Time.time * 2f) * 10f, Scene.Logo.transform.localEulerAngles.z, 4);
    }
}
