using UnityEngine;
using UnityEngine.Animations.Rigging;

/// <summary>
/// Pins this transform to a hand target and drops the IK when the target is gone.
/// </summary>
public class FollowPos : MonoBehaviour
{
    public Transform pos;
    public TwoBoneIKConstraint ik;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Copies position only, not rotation. With no target, the IK weight goes to zero so the limb
    /// is not held at a stale point.
    /// </summary>
    private void FixedUpdate()
    {
        if(pos != null)
        {
            transform.position = pos.position;
        }else{
        ik.weight = 0;
        }
    }
}
