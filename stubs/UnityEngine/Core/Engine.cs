// Stand-ins for Unity's static engine services: Time, Debug, Application, SystemInfo, Screen, Input
// (set by the host for each frame), SceneManager, the attributes scripts put on fields, and
// ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Static engine services for the scripts: Time moves only when the host calls BeginFrame each
    /// frame and Reset between runs. Debug writes to the in-memory Lines list and the console.
    /// Application, SystemInfo and Screen give fixed or machine-derived values, and SceneManager
    /// passes every load to Host.
    /// </summary>
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Returns deltaTime with no smoothing, unlike Unity, which averages it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float maximumDeltaTime = 1f / 3f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static float timeSinceLevelLoadStart;
        public static float timeSinceLevelLoad { get { return time - timeSinceLevelLoadStart; } }
        /// Game time that the frames have run, unscaled: the host's clock, so runs repeat alike.
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static double timeAsDouble { get { return time; } }

        internal static void BeginFrame(float dt)
        {
            if (dt > maximumDeltaTime) dt = maximumDeltaTime;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            fixedTime = 0f;
            timeScale = 1f;
            frameCount = 0;
            timeSinceLevelLoadStart = 0f;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        /// Every line the game logged, for the host and the tests to read.
        public static readonly List<string> Lines = new List<string>();
        public static bool Quiet;

        static void Write(string kind, object message)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            Lines.Add(line);
            // Keeps the log bounded: adding the 5001st line drops the oldest 1000, leaving 4001.
            if (Lines.Count > 5000) Lines.RemoveRange(0, 1000);
            if (!Quiet) Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        public static void LogException(Exception e, Object context) { Write("Exception: ", e); }
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", ""); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: ", message); }
        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub, unlike Unity, which shows the lines in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
    public enum SystemLanguage { English, Vietnamese, Unknown }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// There is no network here.
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
        /// <summary>
        /// Returns the working directory, unlike Unity, which gives a per-application user data
        /// folder.
        /// </summary>
        public static string persistentDataPath { get { return Environment.CurrentDirectory; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.game.spaceshooter"; } }
        public static string productName { get { return "Space Shooter"; } }
        public static string companyName { get { return ""; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;

        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Host.QuitRequested = true; }
        /// <summary>
        /// Ignores the exit code, unlike Unity, which hands it to the process on desktop players.
        /// </summary>
        public static void Quit(int exitCode) { Host.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        /// The same on one machine: its machine id, or else its name.
        public static string deviceUniqueIdentifier
        {
            get
            {
                const string machineId = "/etc/machine-id";
                return System.IO.File.Exists(machineId) ? System.IO.File.ReadAllText(machineId).Trim() : Environment.MachineName;
            }
        }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi { get { return 320f; } }
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static int sleepTimeout;
        public static bool fullScreen = true;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }

    /// <summary>
    /// Assumes an orthographic camera looking along z with no rotation, unlike Unity's
    /// Camera.ScreenToWorldPoint, which also handles perspective and rotation. For example, with
    /// pixelWidth 1080, a screen x of 540 maps to o.x, and x 1080 maps to o.x plus orthographicSize
    /// times aspect.
    /// </summary>
    public static class CameraScreenPoint { public static Vector3 ScreenToWorldPoint(this Camera c, Vector3 p) { Vector3 o = c.transform.position; float h = c.orthographicSize; return new Vector3(o.x + (p.x / c.pixelWidth * 2f - 1f) * h * c.aspect, o.y + (p.y / c.pixelHeight * 2f - 1f) * h, p.z + o.z); } }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MinAttribute : Attribute { public MinAttribute(float min) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } public RequireComponent(Type t, Type t2, Type t3) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName; public string menuName; public int order; }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class ContextMenuItemAttribute : Attribute { public ContextMenuItemAttribute(string name, string function) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DefaultExecutionOrder : Attribute { public DefaultExecutionOrder(int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillSerializedReferences(so);
            return so;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        /// <summary>
        /// Encodes text as UTF-8, unlike Unity, which returns the asset's raw bytes.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
        public TextAsset() { text = ""; }
        public TextAsset(string text) { this.text = text; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int _index;
        public string name { get { return _index >= 0 && _index < Host.Scenes.Count ? Host.Scenes[_index].Name : ""; } }
        public int buildIndex { get { return _index; } }
        public bool isLoaded { get { return _index == Host.ActiveSceneIndex; } }
        public bool IsValid() { return _index >= 0; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Host.Scenes.Count; } }

        public static Scene GetActiveScene() { return new Scene { _index = Host.ActiveSceneIndex }; }

        /// Loads the scene at the end of this frame, as Unity does.
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        /// <summary>
        /// Ignores the mode, so an Additive load is requested like a Single one, unlike Unity,
        /// which adds the scene beside the loaded ones.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(Host.Scenes[sceneBuildIndex].Name); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Host.RequestScene(sceneName);
            Host.Schedule(Time.time, () => op.Finish());
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(Host.Scenes[sceneBuildIndex].Name); }

        internal static void RaiseLoaded(string name, int index)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { _index = index }, LoadSceneMode.Single);
        }
    }
}

