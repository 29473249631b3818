using UnityEngine;
using UnityEngine.Animations.Rigging;

public class LobbyFollowPos : MonoBehaviour
{
    public Transform pos;
    public TwoBoneIKConstraint ik;
    // Start is called before the first frame update
    void Start()
    {
        pos = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        if (pos!=null)
            transform.position = pos.position;
        else 
            ik.weight = 0;
    }
}
