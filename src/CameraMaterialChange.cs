using UnityEngine;

/// <summary>
/// Swaps the body, bag and head to fade materials when the camera comes close to the character.
/// </summary>
public class CameraMaterialChange : MonoBehaviour
{
    public Camera playerCamera; // The camera to track
    public Transform player; // The player object
    public Material closeMaterial; // Material when the camera is within 5 units
    public Material defaultMaterial; // Material when the camera is more than 5 units away
    public Material bagMatDef; // Material when the camera is more than 5 units away
    public Material bagMatFade; // Material when the camera is within 5 units
    public Material headMatDef; // Material when the camera is more than 5 units away
    public Material headMatFade; // Material when the camera is within 5 units
    public float distanceThreshold = 5f; // Threshold distance

    private SkinnedMeshRenderer cameraRenderer;
    public MeshRenderer bag;
    public MeshRenderer head;
    public Transform hips;

    void Start()
    {
        // The SkinnedMeshRenderer must sit on the player object itself; child objects are not
        // searched.
        cameraRenderer = player.GetComponent<SkinnedMeshRenderer>();
    }

    void Update()
    {
        // Distance is measured to the hips, not the player root. The comparison is strict and uses
        // distanceThreshold, so at exactly the threshold the default materials apply.
        if (Vector3.Distance(playerCamera.transform.position, hips.position) < distanceThreshold)
        {
            cameraRenderer.material = closeMaterial;
            bag.material = bagMatFade;
            head.material = headMatFade;
        }
        else
        {
            cameraRenderer.material = defaultMaterial;
            bag.material = bagMatDef;
            head.material = headMatDef;
        }
    }

}
