// Stands in for the Google Play Games plugin: the game only imports its namespace.
namespace GooglePlayGames
{
    internal static class PlayGamesPlatform { }
}
