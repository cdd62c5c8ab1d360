// Namespaces that files import but that hold no type.
namespace ACCESS.Editors { }
namespace ACCESS.Editors.ExecutionSection { }
namespace ACCESS.Extensions { }
namespace ACCESS.Reflection { }
namespace Obvobex.Vizio { }
namespace ACCESS.Common { }
namespace ACCESS.Utility { }
namespace Obvobex.AGUI.Core { }

// Vizio
namespace Obvobex.Vizio.Runtime.Core { }
namespace Obvobex.Vizio.Runtime.AContainers { }
namespace ACCESS.VizioRuntimeScripts { }
namespace ObjectPool { }
namespace NodeCanvas.Variables { }
namespace ACCESSUI.Camera { }

namespace Obvobex.AGUI.ScreenData { }
namespace Obvobex.AGUI.Message.BaseTypes { }

namespace Obvobex.AGUI.Utils { }
namespace Obvobex.AGUI.Trigger { }
namespace GuiSystem { }

namespace Obvobex.AGUI.VisionData { }
namespace Obvobex.AGUI.Resource { }
namespace Game.GUI.Tool { }

namespace Slots { }
namespace Extensions { }
namespace Obvobex.AGUI.GUI { }
namespace Obvobex.AGUI.Animations { }
namespace Obvobex.AGUI.SmallAnimations { }
namespace Obvobex.AGUI.Console { }
namespace Obvobex.AGUI.VisualEffects { }
namespace Obvobex.AGUI.HTML { }
namespace Obvobex.AGUI.Slots.Items { }
namespace Obvobex.AGUI.Inventory.Wallet { }
namespace Assets.AGUI.Scripts.AMessages { }
namespace ACCESS.Message.Events { }
namespace ACCESS.NetDataRuntimeScript { }
namespace Pirates.Progress { }
namespace Pirates.Level { }
namespace Pirates.Maps { }
namespace UnityEngine.SocialPlatforms { }

namespace Obvobex.n_Social { }
namespace Obvobex.n_Vk.Message.Data { }
namespace SocialNetwork.API { }
namespace ACCESS.Data.Json { }
