// The start: what the engine does when it loads the game's scene. It makes the scene's objects with the game's
// components and their inspector values, each object built inactive and then activated, as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Advertising;
using Assets.Scripts.CoreUI.Windows;
using Assets.Scripts.Managers;
using Assets.Scripts.Sounds;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZenleRix;

/// <summary>
/// Everything a build made, in the order it was made. That order decides which component Find
/// returns and the order in which roots wake.
/// </summary>
public class Scene
{
    public readonly List<GameObject> Objects = new List<GameObject>();
    /// <summary>
    /// Direct references to components that Build wires up, for code that holds the scene; Find
    /// does not use them.
    /// </summary>
    public MainMenuUI MainMenu;
    public PlayingGameplayUI PlayingGameplay;
    public CoinAddBinder CoinAddBinder;
    public BoosterParticlesSpawner BoosterParticles;
    public AxisVibrate Logo;
    public ButtonClickSound PlayButton;
    public Animator BallAnimator;
    public Animator PlayerAnimator;

    /// <summary>
    /// Because the new object starts inactive, its components' Awake and OnEnable wait until it is
    /// activated. The values Build assigns after Add are therefore in place when those methods
    /// first run.
    /// </summary>
    public GameObject Add(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        // A null parent makes a root. Build's last loop activates only roots; children are
        // activated in the loop before it.
        go.transform.parent = parent == null ? null : parent.transform;
        foreach (var type in components)
        {
            go.AddComponent(type);
        }
        Objects.Add(go);
        return go;
    }

    /// <summary>
    /// Returns the first component of the type, or of a type derived from it, searching objects in
    /// creation order, or null if there is none. For example, Find(typeof(Window)) gives the
    /// WindowMessage, the first window made. Program's TYPE lines reach scene components through
    /// this.
    /// </summary>
    public Component Find(Type type)
    {
        return Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
    }
}

public static class SceneBuilder
{
    /// <summary>
    /// Unloads what was there and loads the game's scene; the scene starts with the first frame.
    /// </summary>
    public static Scene Build()
    {
        EngineLoop.Reset();
        var scene = new Scene();

        var camera = scene.Add("Main Camera", null, typeof(Camera), typeof(CameraController));
        // Camera.main is set before anything wakes, so the camera controller and the canvas below
        // see this camera.
        Camera.main = camera.GetComponent<Camera>();
        camera.GetComponent<CameraController>().ThisCamera = Camera.main;

        // The kick context is wired by hand to the player's cloth, animator and child ball. It is
        // then handed to the tricks controller here and to GameController below.
        var player = scene.Add("Player", null, typeof(KickAnimContext), typeof(Animator), typeof(Cloth), typeof(TricksController));
        var ball = scene.Add("Ball", player, typeof(Animator));
        ball.transform.position = new Vector3(540, 900, 0);
        var context = player.GetComponent<KickAnimContext>();
        context.ShortsCloth = player.GetComponent<Cloth>();
        context.ShortsCloth.enabled = true;
        context.Ball = ball;
        context.Animator = player.GetComponent<Animator>();
        player.GetComponent<TricksController>().KickContext = context;
        scene.PlayerAnimator = context.Animator;
        scene.PlayerAnimator.Behaviours.Add(new TurnOffCloth { isTurnOff = true, isTrunOn = true });
        scene.BallAnimator = ball.GetComponent<Animator>();
        // The ball starts in Juggle with three transitions weighted 6, 3 and 1; only the Catch
        // transition has ToConfirm set.
        scene.BallAnimator.Behaviours.Add(new SoccerballStateMachineBehaviour
        {
            State = SoccerControllerState.Juggle,
            PossibleTransitions = new[]
            {
                new TransitionState { State = SoccerControllerState.Juggle, Weight = 6 },
                new TransitionState { State = SoccerControllerState.Bounce, Weight = 3 },
                new TransitionState { State = SoccerControllerState.Catch, Weight = 1, ToConfirm = true }
            }
        });

        // All managers share one object, and AddComponent order is their order on it. AdManager
        // takes its IAdProvider from this object when it wakes, so a provider has to be among
        // these components.
        var managers = scene.Add("Managers", null, typeof(VersionManager), typeof(LocalizationManager), typeof(GameStateManager),
            typeof(LoginManager), typeof(UserProfileManager), typeof(InitDataManager), typeof(ShopManager), typeof(PurchaseManager),
            typeof(PromotionManager), typeof(DailyChallengeManager), typeof(GumblerPlatformManager), typeof(InputManager),
            typeof(GameController), typeof(GoogleAnalyticsV4), typeof(AnalyticsManager), typeof(SoundManager),
            typeof(UnsupportedAdPlatform), typeof(AdManager));
        managers.GetComponent<GameController>().DefaultKickAnimController = context;
        // A clip made in code that carries only a name and a length of 30 seconds.
        managers.GetComponent<SoundManager>().BackgroundLoop = new AudioClip { name = "Ambience_Loop", length = 30f };

        var canvas = scene.Add("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(WindowManager));
        canvas.GetComponent<Canvas>().worldCamera = Camera.main;

        var menu = scene.Add("MainMenu", canvas, typeof(RectTransform), typeof(MainMenuUI), typeof(LayoutElement));
        scene.MainMenu = menu.GetComponent<MainMenuUI>();
        scene.MainMenu.ButtonArea = menu.GetComponent<LayoutElement>();
        scene.MainMenu.ButtonArea.preferredHeight = 400f;
        scene.Logo = scene.Add("Logo", menu, typeof(AxisVibrate)).GetComponent<AxisVibrate>();
        scene.Logo.Axis = new Vector3(0, 0, 1);
        scene.Logo.MaxStrength = 10f;
        scene.Logo.Speed = 2f;
        scene.PlayButton = scene.Add("PlayButton", menu, typeof(Button), typeof(ButtonClickSound)).GetComponent<ButtonClickSound>();
        scene.PlayButton.type = ButtonClickSound.ButtonSoundType.Confirm;
        scene.Add("AchievementBadge", menu, typeof(ClaimAchievementIndicator));
        var label = scene.Add("ArabicLabel", menu, typeof(TextMeshProUGUI), typeof(arabicTest)).GetComponent<arabicTest>();
        // The label's text field is private, so it is set through reflection. The field must keep
        // this name and stay an instance field for the lookup to find it.
        typeof(arabicTest).GetField("_TextToConvertShow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(label, "لاعب");

        var windowTypes = new[]
        {
            typeof(WindowMessage), typeof(WindowLevelUp), typeof(WindowCounter), typeof(WindowResult), typeof(WindowPromotion),
            typeof(WindowEnterName), typeof(WindowRanking), typeof(WindowAchievements), typeof(WindowShop), typeof(WindowHCShop),
            typeof(WindowDailyReward), typeof(WindowFacebook), typeof(WindowOffer), typeof(WindowRefillEnergy), typeof(WindowRateUs),
            typeof(WindowSettings), typeof(WindowFacebookPromo), typeof(WindowArenaLeaderboards), typeof(WindowArenaJoin),
            typeof(WindowVideoAd), typeof(WindowNotEnoughCoins), typeof(WindowAchievementUnlocked), typeof(WindowItemShop)
        };
        var windowManager = canvas.GetComponent<WindowManager>();
        // Makes one object per window type under the canvas, in the array's order, so Windows[0]
        // is WindowMessage. The cast requires every listed type to derive from Window. These
        // objects stay inactive until shown, because the child loop below skips windows.
        windowManager.Windows = windowTypes.Select(t => (Window)scene.Add(t.Name, canvas, t).GetComponent(t)).ToArray();
        // Only the ids are set on the three achievements.
        windowManager.GetWindow<WindowAchievements>().Achievements = new[] { "FirstKick", "HundredBounces", "PerfectTen" }
            .Select(id => new Assets.Scripts.Core.Achievement { Id = id }).ToList();

        var playing = scene.Add("PlayingGameplay", canvas, typeof(RectTransform), typeof(PlayingGameplayUI));
        scene.PlayingGameplay = playing.GetComponent<PlayingGameplayUI>();
        // PerfectText sits under the in-play view. The child loop activates it, but it stays
        // inactive in the hierarchy until that view is activated.
        scene.PlayingGameplay.PerfectText = scene.Add("PerfectText", playing, typeof(RectTransform), typeof(PerfectText)).GetComponent<PerfectText>();
        scene.Add("Tutorial", canvas, typeof(RectTransform), typeof(TutorialManager));
        var beforePlaying = scene.Add("BeforePlayingGameplay", canvas, typeof(RectTransform), typeof(BeforePlayingGameplayUI));

        // Coin and Star are bare root objects that serve as prefabs for the coin and booster
        // spawners; as roots, they are activated with the rest.
        var coin = scene.Add("Coin", null);
        var coins = scene.Add("CoinCounter", canvas, typeof(CoinAddBinder));
        coins.transform.position = new Vector3(900, 1800, 0);
        scene.CoinAddBinder = coins.GetComponent<CoinAddBinder>();
        scene.CoinAddBinder.prefab = coin.transform;
        scene.CoinAddBinder.positionDispersion = new Vector3(200, 200, 0);
        scene.CoinAddBinder.Context = scene.MainMenu;
        scene.CoinAddBinder.CoinAddBindingInfo.MemberName = "Inventory.CoinsChange";
        var star = scene.Add("Star", null);
        var boosters = scene.Add("BoosterBank", canvas, typeof(ParticleSystem), typeof(BoosterParticlesSpawner));
        boosters.transform.position = new Vector3(100, 1800, 0);
        scene.BoosterParticles = boosters.GetComponent<BoosterParticlesSpawner>();
        scene.BoosterParticles.prefab = star.transform;
        scene.BoosterParticles.positionDispersion = new Vector3(150, 150, 0);
        scene.BoosterParticles.pSystem = boosters.GetComponent<ParticleSystem>();
        scene.BoosterParticles.BoosterType = Assets.Scripts.Items.BoosterType.Focus;

        // Each ViewState points at the view object it stands for.
        var menuState = scene.Add("MainMenuState", null, typeof(ViewState)).GetComponent<ViewState>();
        menuState.View = menu;
        var playingState = scene.Add("PlayingState", null, typeof(ViewState)).GetComponent<ViewState>();
        playingState.View = playing;
        var beforePlayingState = scene.Add("BeforePlayingState", null, typeof(ViewState)).GetComponent<ViewState>();
        beforePlayingState.View = beforePlaying;
        // Maps each of the three game state types to its view state. The in-play and pre-game
        // views are still inactive when Build returns.
        managers.GetComponent<GameStateManager>().States = new[]
        {
            new GameStateItem { Type = GameStateType.MainMenu, State = menuState },
            new GameStateItem { Type = GameStateType.BeforePlayingGameplay, State = beforePlayingState },
            new GameStateItem { Type = GameStateType.PlayingGameplay, State = playingState }
        };

        // Children are active in the scene except the windows and the pre-game and in-play views; then the roots wake, in order.
        foreach (var go in scene.Objects.Where(o => o.transform.parent != null && o.GetComponent<Window>() == null && o != playing && o != beforePlaying))
        {
            // Children are activated first, while their roots are still inactive. They become
            // active in themselves but not in the hierarchy, so none of them wakes yet.
            go.SetActive(true);
        }
        // Activating a root wakes it and its active children. Roots wake in creation order:
        // camera, player, managers, canvas, Coin, Star, then the three view states. ToList
        // collects the roots before any of them wakes, so the loop does not walk the live list
        // while components run.
        foreach (var go in scene.Objects.Where(o => o.transform.parent == null).ToList())
        {
            go.SetActive(true);
        }
        return scene;
    }
}
