// Stand-in for PathologicalGames (the PoolManager plug-in): the game only imports its namespace, which needs a type to exist.
namespace PathologicalGames
{
    internal static class Namespace
    {
    }
}
