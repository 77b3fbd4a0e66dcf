/*
 * Moves the camera on this object between stored settings of position, rotation and field of view,
 * either at once or by an eased transition run as a coroutine. Settings live in a serialized list.
 * AddSetting appends a setting by value and returns its index, and SetSetting and
 * TransitionToSetting accept that index once CheckIndex has validated it. The Camera component is
 * fetched the first time a setting is applied. Each new transition stops every coroutine on this
 * component, so only one runs at a time.
 */
using Briletia.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Briletia.Cameras
{
    [RequireComponent(typeof(Camera))]
    public class CameraPositioner : MonoBehaviour
    {
        /// <summary>
        /// Data serialized under the name _positions still loads into this list.
        /// </summary>
        [FormerlySerializedAs("_positions")]
        [SerializeField] List<CameraSetting> _settings = null;

        private Camera _camera = null;

        /// <summary>
        /// Takes the transform's current world position and rotation. The default field of view of
        /// -1 leaves the camera's own value unchanged when the setting is applied.
        /// </summary>
        public int AddSetting(Transform transform, float fieldOfView = -1.0f)
        {
            return AddSetting(new CameraSetting(transform.position, transform.rotation, fieldOfView));
        }

        public int AddSetting(CameraSetting setting)
        {
            // Contains and IndexOf compare through CameraSetting.Equals, so another instance with
            // equal values counts as a duplicate.
            if (_settings.Contains(setting) == false)
            {
                _settings.Add(setting);
            }
            else
            {
                BriletiaLogger.LogWarningFormat(this, "Won't add position, duplicate with: {0}", setting);
            }
            // On a duplicate this returns the index of the existing equal entry, so the caller
            // gets a usable index either way.
            return _settings.IndexOf(setting);
        }

        public void SetSetting(int index)
        {
            if (CheckIndex(index) == false)
            {
                return;
            }

            SetSetting(_settings[index]);
        }

        public void SetSetting(CameraSetting setting)
        {
            // The camera is fetched here as well as in TransitionToSetting, because either method
            // may be the first one called.
            if (_camera == null)
            {
                _camera = GetComponent<Camera>();
            }

            transform.position = setting.position;
            transform.rotation = setting.rotation;
            // A negative field of view leaves the camera's as it is, as in the transition routine.
            if (setting.fieldOfView >= 0.0f)
            {
                _camera.fieldOfView = setting.fieldOfView;
            }
        }

        public void TransitionToSetting(int index, float duration, Action callback = null)
        {
            if (CheckIndex(index) == false)
            {
                return;
            }

            TransitionToSetting(_settings[index], duration, callback);
        }

        public void TransitionToSetting(CameraSetting setting, float duration, Action callback = null)
        {
            // Stopping first means an interrupted transition never invokes its callback. It also
            // keeps a snap from being overwritten on later frames by a routine that is still
            // running.
            StopAllCoroutines();

            if (_camera == null)
            {
                _camera = GetComponent<Camera>();
            }

            // Zero or negative duration snaps instantly and invokes the callback at once.
            if (duration <= 0.0f)
            {
                SetSetting(setting);
                callback?.Invoke();
            }
            else
            {
                StartCoroutine(TransitionToSettingRoutine(setting, duration, callback));
            }
        }

        private IEnumerator TransitionToSettingRoutine(CameraSetting setting, float duration, Action callback)
        {
            // The start state is taken when the routine begins, so a transition that interrupts
            // another continues from wherever the camera is now.
            CameraSetting previousSetting = new CameraSetting(transform.position, transform.rotation.eulerAngles, _camera.fieldOfView);
            float startTime = Time.time;
            float t = 0.0f;

            // Yielding once before the loop skips a step that would have zero elapsed time in the
            // starting frame.
            yield return null;

            // The loop ends once the eased value reaches exactly 1. Smoother yields exactly 1 as
            // soon as the elapsed time reaches the duration, so the last frame lands on the
            // target.
            do
            {
                // With a duration of 2 and 1 s elapsed, the fraction is 0.5 and Smoother gives
                // 0.5. With 0.5 s elapsed, 0.25 eases to about 0.104.
                t = BriletiaMath.ApplyLerp((Time.time - startTime) / duration, InterpolationTypes.Smoother);
                transform.position = Vector3.Lerp(previousSetting.position, setting.position, t);
                transform.rotation = Quaternion.Lerp(previousSetting.rotation, setting.rotation, t);

                if (setting.fieldOfView >= 0.0f)
                {
                    _camera.fieldOfView = Mathf.Lerp(previousSetting.fieldOfView, setting.fieldOfView, t);
                }

                yield return null;
            }
            while (t < 1.0f);

            // The callback runs only after the final frame has been applied.
            callback?.Invoke();
        }

        private bool CheckIndex(int index)
        {
            // An out-of-range index is logged with this object's name and the list size, and the
            // call is then skipped instead of throwing.
            if (index < 0 || index >= _settings.Count)
            {
                BriletiaLogger.LogErrorFormat(this, "Can't load setting at index '{0}'. '{1}' has {2} stored settings.", index, name, _settings.Count);
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
