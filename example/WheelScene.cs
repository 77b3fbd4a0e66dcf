using UnityEngine;

/// <summary>
/// Builds the wheel's scene as the engine would load it: one wheel with its Rigidbody,
/// ExampleWheelController and a MeshRenderer for its motion amount, woken only once it is whole.
/// </summary>
public static class WheelScene
{
    public static void Build()
    {
        var wheel = new GameObject("Wheel");
        wheel.SetActive(false);
        wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 30;
        controller.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();
        wheel.SetActive(true);
    }
}
