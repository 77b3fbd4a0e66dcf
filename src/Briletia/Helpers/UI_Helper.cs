/*
 * Gives the mouse position in world space through the main camera.
 */
using UnityEngine;

namespace Briletia.Helpers
{
    using Extensions;

    public static class UI_Helper
    {
        public static Vector2 WorldMousePosition { get { return Camera.main.ScreenToWorldPoint(Input.mousePosition); } }
    }
}
