using System;
using UnityEngine;

/// <summary>
/// Counts frame time since its start or Restart, on past Duration; set in the inspector and ticked
/// by its owner once a frame.
/// </summary>
[Serializable]
public class timer
{
    [SerializeField]
    private float _duration = 1.0f;

    /// <summary>
    /// In seconds.
    /// </summary>
    public float Duration { get { return _duration; } }
    public float Elapsed { get; private set; }

    /// <summary>
    /// Elapsed over Duration, kept within 0..1.
    /// </summary>
    public float Progress { get { return Mathf.Clamp01(Elapsed / _duration); } }

    /// <summary>
    /// Adds this frame's time and says whether Duration is reached.
    /// </summary>
    public bool Tick()
    {
        Elapsed += Time.deltaTime;
        return Elapsed >= _duration;
    }

    public void Restart()
    {
        Elapsed = 0.0f;
    }
}
