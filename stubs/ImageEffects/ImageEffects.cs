// Stand-in for the standard image effects (UnityStandardAssets.ImageEffects): the files name only
// its namespace, which another assembly sees only through a type in it.

namespace UnityStandardAssets.ImageEffects
{
    internal static class Namespace { }
}
