/*
 * Lets the local player place a marker. Middle mouse or the Y button casts a ray from the camera
 * out to maxDistance. On a hit, the server creates the prefab at the hit point, facing along the
 * surface normal, and spawns it for all clients.
 */
using UnityEngine;
using Mirror;
public class pingSystem : NetworkBehaviour
{
    public float maxDistance = 100f;
    public GameObject objectPrefab; 
    public Camera playerCamera; 
    // Update is called once per frame
    void Update()
    {
        if (!isLocalPlayer)
            return;
        if (Input.GetMouseButtonDown(2)||Input.GetButtonDown("YButton"))
        {
            RaycastHit hit;
            if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit, maxDistance))
            {
                CmdSpawnObject(hit.point, hit.normal);
            }
        }
    }
    [Command]
    private void CmdSpawnObject(Vector3 position, Vector3 normal)
    {
        // LookRotation(normal) turns the prefab's forward axis out of the surface it hit.
        Quaternion rotation = Quaternion.LookRotation(normal);
        GameObject spawnedObject = Instantiate(objectPrefab, position, rotation);
        NetworkServer.Spawn(spawnedObject);
    }
}
