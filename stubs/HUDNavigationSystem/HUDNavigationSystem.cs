// Stand-in for SickscoreGames' HUD Navigation System: the system and element components, holding their settings.
using UnityEngine;

namespace SickscoreGames.HUDNavigationSystem
{
    public class HUDNavigationSystem : MonoBehaviour
    {
        public Camera PlayerCamera;
        public Transform PlayerController;
    }

    public class HUDNavigationElement : MonoBehaviour { }
}
