/*
 * Tuning values from the server's init data; GameController subtracts EnergyGameCost from energy
 * at each round start while energy is active.
 */
namespace Core.InitData
{
    public class GameConfig
    {
        public int FreeGiftIntervalInMinutes;
        public bool IsFacebookPromoAvailable;
        public int EnergyGameCost;
        public int ExpBoostStartLevel;
        public bool TutorialEnabled;
        public float TutorialTimeScale;
        public int DisableTutorialAfterNCircles;
        public string StoreLink;
    }
}
