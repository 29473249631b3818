// Stand-in for CMF's ThirdPersonCameraController: turns its transform by the Mouse X and Mouse Y axes.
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
            yaw = transform.localEulerAngles.y;
            pitch = Mathf.DeltaAngle(0f, transform.localEulerAngles.x);
        }

        void Update()
        {
            yaw += Input.GetAxis("Mouse X") * cameraSpeed * Time.deltaTime;
            pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * cameraSpeed * Time.deltaTime, -upperVerticalLimit, lowerVerticalLimit);
            transform.localRotation = Quaternion.Euler(pitch, yaw, 0f);
        }
    }
}
