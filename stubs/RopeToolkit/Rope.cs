// Stand-in for RopeToolkit's Rope and RopeConnection: plain components holding their settings.
using UnityEngine;

namespace RopeToolkit
{
    public class Rope : MonoBehaviour { }

    public class RopeConnection : MonoBehaviour
    {
        [System.Serializable]
        public class TransformSettings
        {
            public Transform transform;
        }

        public TransformSettings transformSettings = new TransformSettings();
    }
}
