// GameStateItem's GameState is the state base, and the context that GameStateManager hands its states is the GameController.
global using GameState = CynoDor.TPSprototype.Core.State;
global using Context = GameController;
