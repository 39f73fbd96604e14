// Stand-in for UnityEngine (Unity's engine): Application and Debug, which print through Host.Print.
namespace UnityEngine
{
    public static class Application
    {
        public static void OpenURL(string url) { Host.Print("url", url); }
        /// <summary>
        /// Only prints; Unity ends the player.
        /// </summary>
        public static void Quit() { Host.Print("log", "Application.Quit"); }
    }

    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Host.Print("log", Text(message)); }
        public static void LogError(object message) { Host.Print("error", Text(message)); }
    }
}
