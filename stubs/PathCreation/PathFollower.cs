// Stand-in for PathCreation's example PathFollower: a plain component.
using UnityEngine;

namespace PathCreation.Examples
{
    public class PathFollower : MonoBehaviour { }
}
