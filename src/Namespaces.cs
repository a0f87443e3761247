// Namespaces the scripts import that hold nothing in this part of the game.
namespace UPR { }
namespace Core.AB { }
namespace VoxelBusters.NativePlugins { }
namespace ZenleRix.Broadcasting { }
namespace Assets.Scripts.Eventbus { }
namespace Assets.Scripts.Modals { }
namespace Assets.Scripts.Store { }
namespace Assets.Scripts.Levels { }
namespace Assets.Scripts.Items.Boosters { }
namespace Assets.Scripts.Advertising.Fyber { }
namespace Purchasing { }
namespace CynoDor.TPSprototype.Core.InitData { }
