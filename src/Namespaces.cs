// Namespaces that files import but that hold no type.
namespace ACCESS.Editors { }
namespace ACCESS.Editors.ExecutionSection { }
namespace ACCESS.Extensions { }
namespace ACCESS.Reflection { }
namespace Obvobex.Vizio { }
namespace ACCESS.Common { }
namespace ACCESS.Utility { }
namespace Obvobex.AGUI.Core { }
namespace Obvobex.AGUI.MonoBehaviours { }

// Vizio
namespace Obvobex.Vizio.Runtime.Core { }
namespace Obvobex.Vizio.Runtime.AContainers { }
namespace ACCESS.VizioRuntimeScripts { }
namespace ObjectPool { }
namespace NodeCanvas.Variables { }
namespace ACCESSUI.Camera { }

// Issue 7
namespace Obvobex.AGUI.VisionData { }
namespace Obvobex.AGUI.Resource { }
