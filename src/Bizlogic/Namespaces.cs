// Namespaces that the code imports without using a member of them.
namespace TorveRex.Bizlogic.Startup { internal static class NamespaceAnchor { } }
namespace TorveRex.Bizlogic.z7.diff_match_patch { internal static class NamespaceAnchor { } }
namespace TorveRex.Bizlogic.winformUI.util { internal static class NamespaceAnchor { } }
namespace TorveRex.UI.WinLib { internal static class NamespaceAnchor { } }
