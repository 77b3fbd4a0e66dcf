/*
 * Follows Target across the ground each LateUpdate, keeping the height from Awake and adding
 * TargetOffset. With no Target, the camera stays put.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    float InitialY;
    public Vector3 TargetOffset;

    public Transform Target = null;
    
    private void Awake()
    {
        InitialY = transform.position.y;
    }
    
    private void LateUpdate()
    {
        if (Target)
        {
            Vector3 NewPosition = new Vector3(Target.position.x, InitialY, Target.position.z);
            NewPosition += TargetOffset;
            transform.position = NewPosition;
        }
    }
}
