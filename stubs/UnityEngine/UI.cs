// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement and UnityEngine.Animations.Rigging.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    /// <summary>Listeners added in code, plus the persistent calls a scene holds (which Instantiate points at the copies).</summary>
    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var call in persistentCalls.ToArray())
                if (call.target)
                    Engine.Call(call.target, call.methodName, call.argument == null ? new object[0] : new object[] { call.argument });
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEditor.Events
{
    /// <summary>The editor's way to wire a scene's button to a method, used by the host's scene builders.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
            => unityEvent.persistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });
        public static void AddStringPersistentListener(UnityEvent unityEvent, UnityAction<string> call, string argument)
            => unityEvent.persistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name, argument = argument });
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// This is a bare number, while Unity's Slider clamps value to its range and raises
        /// onValueChanged on a change.
        /// </summary>
        public float value;
    }

    public class Toggle : MonoBehaviour
    {
        /// <summary>
        /// Setting isOn here runs no event and ignores toggle groups, unlike Unity.
        /// </summary>
        public bool isOn;
    }

    public class Graphic : MonoBehaviour
    {
        static Material defaultMaterial;
        public static Material defaultGraphicMaterial => defaultMaterial ??= new Material(Shader.Find("UI/Default"));
        [SerializeField] Material m_Material;
        public Color color = Color.white;
        public virtual Material material { get => m_Material ?? defaultGraphicMaterial; set => m_Material = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;

        /// <summary>Adds a scene to the build list: its name and the code that builds its objects.</summary>
        public static void AddToBuild(string name, Action build) => scenes.Add((name, build));
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));
        /// <summary>
        /// The active scene changes at once here, whereas Unity finishes a LoadScene only in the
        /// next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build list");
                return;
            }
            active = new Scene { name = scenes[sceneBuildIndex].name, buildIndex = sceneBuildIndex };
            Engine.Load(scenes[sceneBuildIndex].build);
        }
        internal static void Reset() { scenes.Clear(); active = default; }
    }
}

namespace UnityEngine.Animations.Rigging
{
    public class TwoBoneIKConstraint : MonoBehaviour
    {
        public float weight = 1f;
    }
}
