using DG.Tweening;
using UnityEngine;

public class Ladder : MonoBehaviour
{
    public Transform ladder, door;
    public Rigidbody rb;
    
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        var rotation = door.transform.localEulerAngles;
        door.DOLocalRotate(new Vector3(rotation.x, rotation.y, -240f), 0.5f, RotateMode.FastBeyond360).
                SetEase(Ease.OutBack).
                OnComplete(() => ladder.DOScale(new Vector3(transform.localScale.x, 15, transform.localScale.z),1).OnComplete(() => rb.isKinematic = false));
    }
    

    // Update is called once per frame
    void Update()
    {
        
    }
}
