/*
 * Both calls are asynchronous. Challenge stays null until the first GetDailyChallenge answer
 * arrives, and a failed fetch passes the null failed value, which overwrites any earlier
 * challenge.
 */
using UnityEngine;

/// <summary>
/// Asks the server for today's challenge and claims its reward.
/// </summary>
public class DailyChallengeManager : Singleton<DailyChallengeManager>
{
    public class DailyChallenge
    {
        public string Id;
        public int Goal;
        public int Reward;
        public bool Claimed;
    }

    public class ClaimResponse
    {
        public int Status;
        public int Reward;
    }

    public DailyChallenge Challenge;

    public void GetDailyChallenge()
    {
        new PlayFabCloudRequest<DailyChallenge>("GetDailyChallenge", null, null).Call(challenge =>
        {
            Challenge = challenge;
        });
    }

    public void ClaimDailyChallenge()
    {
        // A failed call yields Status 1, so only a server Status of 0 adds Reward to the local
        // balance. For example, a Reward of 50 takes 120 coins to 170.
        new PlayFabCloudRequest<ClaimResponse>("ClaimDailyChallenge", null, new ClaimResponse { Status = 1 }).Call(response =>
        {
            if (response.Status == 0)
            {
                UserProfileManager.instance.CurrentUser.Inventory.Coins += response.Reward;
            }
            Debug.Log("Daily challenge claim: " + (response.Status == 0 ? "+" + response.Reward + " coins" : "refused"));
        });
    }
}
