/*
 * Non-networked version of the spike setup: on start it lowers the start point by 2.5 units and
 * enables its wind sway, with no timed removal.
 */
using UnityEngine;

public class HookSpikeOffline : MonoBehaviour
{
    public Transform startpoint;
    public float destroyTime = 5f;
    public WindFloat windFloat;

    void Start()
    {
        Vector3 newPosition = startpoint.transform.position + new Vector3(0f, -2.5f, 0f);
        startpoint.transform.position = newPosition;
        startpoint.transform.position = newPosition;    
        windFloat.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
