/*
 * Awake picks the MainMenu item but initializes its state only in Start, which runs after every
 * Awake, so GameController.instance is set by then. GoToState always works in this order: both
 * vetoes, EndState of the old state, the swap of Current, Initialize of the new one, a log line,
 * then the two events.
 */
using System;
using System.Linq;
using UnityEngine;

namespace ZenleRix
{
    /// <summary>
    /// Holds the current game state, starting in MainMenu. A state item with a State runs it: the state may veto
    /// leaving or entering, ends on leave, is initialized with the game controller on entry and updated each frame.
    /// </summary>
    public class GameStateManager : Singleton<GameStateManager>
    {
        public GameStateItem[] States = new GameStateItem[0];

        public Action<GameStateType, GameStateType> onStateChange;
        public Action<GameStateType> onStateChanged;

        public static GameStateItem Current { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Current = GetItem(GameStateType.MainMenu);
        }

        private void Start()
        {
            if (Current.State != null)
            {
                Current.State.Initialize(GameController.instance);
            }
        }

        private GameStateItem GetItem(GameStateType type)
        {
            // The first item of a type wins. A type with no item gets a fresh one with no State,
            // so entering it only swaps Current and raises the events.
            return States.FirstOrDefault(s => s.Type == type) ?? new GameStateItem { Type = type };
        }

        public static void GoToState(GameStateType type)
        {
            var before = Current;
            var after = instance.GetItem(type);
            // A veto from either side logs and returns before anything ends or any event fires.
            if ((before.State != null && !before.State.CanExit) || (after.State != null && !after.State.CanEnter))
            {
                Debug.Log(string.Format("State change {0} -> {1} refused", before.Type, type));
                return;
            }

            if (before.State != null)
            {
                before.State.EndState();
            }
            // Current changes before Initialize, so code in Initialize that reads Current sees the
            // new item.
            Current = after;
            if (after.State != null)
            {
                after.State.Initialize(GameController.instance);
            }
            Debug.Log(string.Format("State {0} -> {1}", before.Type, type));

            // A move to the current type is not skipped. For MainMenu to MainMenu, the same state
            // ends, is initialized again, and both events fire with MainMenu.
            if (instance.onStateChange != null)
            {
                instance.onStateChange(before.Type, type);
            }
            if (instance.onStateChanged != null)
            {
                instance.onStateChanged(type);
            }
        }

        private void Update()
        {
            if (Current.State != null)
            {
                Current.State.StateUpdate();
            }
        }

        private void FixedUpdate()
        {
            if (Current.State != null)
            {
                Current.State.StateFixedUpdate();
            }
        }
    }
}
