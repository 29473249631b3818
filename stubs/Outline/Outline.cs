// Stand-in for the Outline asset's component: a plain component.
using UnityEngine;

public class Outline : MonoBehaviour { }
