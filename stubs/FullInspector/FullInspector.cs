// Stand-in for the inspector kit (FullInspector): the files name only its namespace, which another
// assembly sees only through a type in it.

namespace FullInspector
{
    internal static class Namespace { }
}
