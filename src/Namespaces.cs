// Namespaces the game's files import that hold nothing the game calls.
namespace Kitae { internal class NamespaceMarker { } }
namespace Security { internal class NamespaceMarker { } }
namespace Welravia.Editor.Analytics { internal class NamespaceMarker { } }
namespace Welravia.Scene.World { internal class NamespaceMarker { } }
namespace Welravia.Tables { internal class NamespaceMarker { } }
namespace Welravia.Utils.Extensions { internal class NamespaceMarker { } }
namespace WelraviaLib { internal class NamespaceMarker { } }
