/*
 * Holds one CameraSetting and hands it to a CameraPositioner as a timed transition, by default the
 * positioner on the main camera. Awake fills in a missing positioner before OnEnable runs, so an
 * automatic transition on enable can use it. Apply raises transitionStarted, then passes
 * transitionFinished to the positioner as its completion callback.
 */
using System;
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Cameras
{
    public class CameraSettingApplier : MonoBehaviour
    {
        /// <summary>
        /// An assigned positioner stays, since LookForCameraPositioner only fills the field while
        /// it is null.
        /// </summary>
        public CameraPositioner CameraPositioner { get { return _cameraPositioner; } set { _cameraPositioner = value; } }

        /// <summary>
        /// Invoked as the transition starts, before transitionFinished even for a snap;
        /// transitionFinished is handed on as the positioner's callback.
        /// </summary>
        public Action transitionStarted = null;
        public Action transitionFinished = null;

        [SerializeField] CameraSetting _cameraSetting = default;
        /// <summary>
        /// The transition time in seconds used by the parameterless Apply.
        /// </summary>
        [SerializeField, Range(0.0f, 5.0f)] float _transitionDuration = 2.0f;
        [SerializeField] bool _transitionOnEnable = true;
        [Space]
        [SerializeField] CameraPositioner _cameraPositioner = null;

        private void Awake()
        {
            LookForCameraPositioner();
        }

        /// <summary>
        /// With a duration of zero or less the positioner snaps and raises transitionFinished at
        /// once.
        /// </summary>
        private void OnEnable()
        {
            if (_transitionOnEnable == true)
            {
                Apply();
            }
        }

        public void Apply()
        {
            Apply(_transitionDuration);
        }

        public void Apply(float duration)
        {
            // Without a positioner, neither event is raised; only an error is logged.
            if (_cameraPositioner == null)
            {
                BriletiaLogger.LogError(this, "Can't apply transition, no CameraPositioner assigned!");
            }
            else
            {
                transitionStarted?.Invoke();
                _cameraPositioner.TransitionToSetting(_cameraSetting, duration, transitionFinished);
            }
        }

        /// <summary>
        /// This only stores the setting; nothing moves until Apply is called.
        /// </summary>
        public void Set(CameraSetting setting)
        {
            _cameraSetting = setting;
        }

        public void LookForCameraPositioner()
        {
            if (_cameraPositioner == null)
            {
                // If no main camera exists, or it has no CameraPositioner, the field stays null.
                _cameraPositioner = Camera.main != null ? Camera.main.GetComponent<CameraPositioner>() : null;
            }
        }
    }
}
