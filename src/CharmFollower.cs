using UnityEngine;

public class CharmFollower : MonoBehaviour
{
    /// <summary>
    /// LateUpdate runs after Update, so this overrides rotation changes made this frame.
    /// </summary>
    private void LateUpdate()
    {
        // Bloğun yukarı tarafı sürekli olarak dünyanın aşağı koordinatı ile eşitlenir.
        transform.up = Vector3.down;
    }
}
