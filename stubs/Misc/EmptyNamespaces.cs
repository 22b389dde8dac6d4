// Stand-in for plug-ins that src only names in a using line (UniRx reactive extensions, I2
// Localization, Firebase Analytics): the namespaces exist so those lines compile; nothing in them
// is called.
namespace UniRx
{
    internal static class NamespaceMarker { }
}

namespace I2.Loc
{
    internal static class NamespaceMarker { }
}

namespace Firebase.Analytics
{
    internal static class NamespaceMarker { }
}
