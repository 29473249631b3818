// Stand-in for CMF's ThirdPersonCameraController: aims its transform in world space by the Mouse X and Mouse Y axes,
// so the body that turns toward its heading does not turn it further.
using UnityEngine;

namespace CMF
{
    public class ThirdPersonCameraController : MonoBehaviour
    {
        public float cameraSpeed = 50f;
        public float upperVerticalLimit = 60f, lowerVerticalLimit = 60f;
        float yaw, pitch;

        void Start()
        {
            yaw = transform.eulerAngles.y;
            pitch = Mathf.DeltaAngle(0f, transform.eulerAngles.x);
        }

        void Update()
        {
            yaw += Input.GetAxis("Mouse X") * cameraSpeed * Time.deltaTime;
            pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * cameraSpeed * Time.deltaTime, -upperVerticalLimit, lowerVerticalLimit);
            transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
        }
    }
}
