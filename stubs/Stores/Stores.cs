// Stand-in for the `Stores` namespace that the game's DefaultProduct names in a using directive.
namespace Stores
{
    /// <summary>
    /// Placeholder so that the namespace exists; the game uses nothing from it.
    /// </summary>
    internal static class StoresNamespace
    {
    }
}
