// Stand-in for the DarkTonic MasterAudio package: only its namespace, which a using line names.
namespace DarkTonic.MasterAudio
{
    // A namespace exists only with a type in it; nothing uses this one.
    internal static class Placeholder
    {
    }
}
