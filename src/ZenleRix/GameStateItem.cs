/*
 * Pairs a game state type with a state as one serializable entry.
 */
using System;
using UnityEngine;


namespace ZenleRix
{
    [Serializable]
    public class GameStateItem
    {
        public GameStateType Type;
        public GameState State;
    }
}
