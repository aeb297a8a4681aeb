// Stand-ins for outside libraries that src/ only names in `using` lines (SmartLocalization, Vectrosity,
// ArabicSupport, DragMonoBehaviour, Pxc.Presence); none of their members is used. An empty namespace
// block is not written into the assembly, so each namespace holds one internal placeholder type: that
// is enough for `using` in the Game assembly (checked), and the type itself stays invisible there.
namespace SmartLocalization { internal static class NamespacePlaceholder { } }
namespace Vectrosity { internal static class NamespacePlaceholder { } }
namespace ArabicSupport { internal static class NamespacePlaceholder { } }
namespace DragMonoBehaviour { internal static class NamespacePlaceholder { } }
namespace Pxc.Presence { internal static class NamespacePlaceholder { } }
