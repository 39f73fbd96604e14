// Stand-in for UnityEngine (Unity's engine): Time, which advances only when the host steps a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; } = 1f;
        public static float deltaTime { get { return Host.DeltaTime * timeScale; } }
        public static float time { get { return (float)Engine.Now; } }
        public static float timeSinceLevelLoad { get { return (float)Engine.Now; } }
        public static int frameCount { get { return Engine.Frame; } }
    }
}
