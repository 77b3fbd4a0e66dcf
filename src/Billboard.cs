/*
 * Turns the object to match the main camera's rotation, with roll mirrored, on enable. It keeps
 * doing so each frame in edit mode, or in play mode when _updateContinuously is set. Play mode
 * also pushes it back along its forward axis once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Billboard : MonoBehaviour
{
    [SerializeField]
    private bool _updateContinuously = false;

    [SerializeField, Range(0, 20)]
    private float _addOffsetOnEnable = 10;
    private bool _offsetAdded = false;

    private void OnEnable()
    {
        UpdateOrientation();

        Debug.Log(transform.forward);
        // _offsetAdded limits the push to once per instance, even if the object is disabled and
        // re-enabled. Edit mode never pushes, so the scene's placement stays as authored.
        if (!_offsetAdded && Application.isPlaying)
        {
            transform.position -= transform.forward * _addOffsetOnEnable;
            _offsetAdded = true;
        }
    }

    private void Update()
    {
        if(!_updateContinuously && Application.isPlaying)
        {
            return;
        }

        UpdateOrientation();
    }

    private void UpdateOrientation()
    { 
        var euler = Camera.main.transform.rotation.eulerAngles;
        euler.z *= -1;
        transform.rotation = Quaternion.Euler(euler);
    }
}
