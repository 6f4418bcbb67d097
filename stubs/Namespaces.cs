// Stand-in: namespaces of Torque X and other libraries that the game's files import but use
// nothing from. Each holds one empty internal class so that the using directives compile.
namespace GarageGames.Torque.Math { internal class NamespaceHolder { } }
namespace GarageGames.Torque.PNG { internal class NamespaceHolder { } }
namespace GarageGames.Torque.RenderManager { internal class NamespaceHolder { } }
namespace GarageGames.Torque.Net { internal class NamespaceHolder { } }
namespace GarageGames.Torque.Core.Xml { internal class NamespaceHolder { } }
namespace GarageGames.Torque.XUI { internal class NamespaceHolder { } }
namespace GarageGames.Torque.TorqueScript { internal class NamespaceHolder { } }
namespace GarageGames.Torque.T3D { internal class NamespaceHolder { } }
namespace GarageGames.Torque.T2D.UI { internal class NamespaceHolder { } }
namespace GarageGames.Torque.Serialization { internal class NamespaceHolder { } }
namespace GarageGames.Torque.Sample.Util { internal class NamespaceHolder { } }
namespace GarageGames.Torque.Prim { internal class NamespaceHolder { } }
namespace GarageGames.Torque.PostProcess { internal class NamespaceHolder { } }
namespace GarageGames.Torque.Null { internal class NamespaceHolder { } }
namespace GarageGames.Torque.GFX { internal class NamespaceHolder { } }
namespace GarageGames.Torque.Frameworks { internal class NamespaceHolder { } }
namespace GarageGames.Torque.Framework { internal class NamespaceHolder { } }
namespace BoxedForWindows { internal class NamespaceHolder { } }
namespace C3.XNA { internal class NamespaceHolder { } }
