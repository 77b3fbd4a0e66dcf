using System;
using UnityEngine;

namespace Briletia.Sound
{
    /// <summary>
    /// A sound to play by its Sounds type, with the SoundSetting that SoundSettingsMapper holds for
    /// that type. Each play gets an AudioSource of its own.
    /// </summary>
    [Serializable]
    public class SoundEffect
    {
        /// <summary>
        /// Values that replace the setting's for one play.
        /// </summary>
        public class CustomOverwrite
        {
            /// <summary>
            /// Replaces the pitch that the setting's PitchModulation would give.
            /// </summary>
            public float Pitch = 1.0f;
        }

        /// <summary>
        /// The type whose setting is played.
        /// </summary>
        [SerializeField] private Sounds _sound = default;

        public void Play()
        {
            Play(null, null);
        }

        public void Play(Transform transform)
        {
            Play(transform, null);
        }

        /// <summary>
        /// Puts an AudioSource with the setting's values on a new GameObject at transform (the
        /// origin when null) and plays it; plays nothing when the type has no setting. A source that
        /// doesn't loop is destroyed once its clip has played.
        /// </summary>
        public void Play(Transform transform, CustomOverwrite overwrite)
        {
            SoundSetting setting = SoundSettingsMapper.Instance.GetSoundSetting(_sound);
            if (setting == null)
            {
                return;
            }

            var source = new GameObject("SoundEffect " + _sound).AddComponent<AudioSource>();
            if (transform != null)
            {
                source.transform.position = transform.position;
            }

            source.clip = setting.Clip;
            source.volume = setting.Volume;
            source.time = setting.TimeOffset;
            source.loop = setting.Loop;
            source.bypassEffects = setting.BypassEffects;

            switch (setting.PanningMode)
            {
                case PanningModes.Fixed:
                    source.panStereo = setting.StaticPan;
                    source.spatialBlend = 0.0f;
                    break;
                case PanningModes.Stereo:
                    source.spread = setting.StereoSpread;
                    source.spatialBlend = 0.0f;
                    break;
                case PanningModes.Spatial:
                    source.spatialBlend = setting.SpatialBlend;
                    source.rolloffMode = setting.AudioRolloff;
                    break;
            }

            source.pitch = overwrite != null ? overwrite.Pitch : GetPitch(setting);
            source.PlayDelayed(setting.Delay);

            if (!setting.Loop)
            {
                UnityEngine.Object.Destroy(source.gameObject, setting.Delay + (setting.Clip.length - setting.TimeOffset) / Mathf.Abs(source.pitch));
            }
        }

        private static float GetPitch(SoundSetting setting)
        {
            switch (setting.PitchModulation)
            {
                case PitchModulations.Static:
                    return setting.StaticPitch;
                case PitchModulations.Random:
                    return UnityEngine.Random.Range(setting.MinPitch, setting.MaxPitch);
                case PitchModulations.Continuous:
                    // Ping-pongs from StartPitch to EndPitch and back once every two seconds.
                    return Mathf.Lerp(setting.StartPitch, setting.EndPitch, Mathf.PingPong(Time.time, 1.0f));
                case PitchModulations.None:
                default:
                    return 1.0f;
            }
        }
    }
}
