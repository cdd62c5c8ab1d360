// Namespaces that the scripts only import: none of their types is used.

// Vizio
namespace Obvobex.Vizio.Runtime.Core { }
namespace Obvobex.Vizio.Runtime.AContainers { }
namespace ACCESS.VizioRuntimeScripts { }
namespace ObjectPool { }
namespace NodeCanvas.Variables { }
