using System;
using UnityEngine;

namespace Briletia.Sound
{
    /// <summary>
    /// Definition of a sound's settings.
    /// This class defines the clip that should be played, as well as which settings will be applied.
    /// </summary>
    [CreateAssetMenu(fileName = "MySoundSetting", menuName = "Briletia/Sound/SoundSetting", order = 1)]
    public class SoundSetting : ScriptableObject
    {
        /// <summary>
        /// Reference to the type that these settings will be mapped to.
        /// </summary>
        public Sounds Type => _type;
        /// <summary>
        /// Reference to the sound clip.
        /// </summary>
        public AudioClip Clip => _clip;
        /// <summary>
        /// Volume that the sound will play at.
        /// </summary>
        public float Volume => _volume;
        /// <summary>
        /// Delay in seconds before the sound will start playing.
        /// </summary>
        public float Delay => _delay;
        /// <summary>
        /// Starting time in seconds from which the sound will be played.
        /// </summary>
        public float TimeOffset => _timeOffset;
        /// <summary>
        /// Whether the sound will play in loop.
        /// </summary>
        public bool Loop => _loop;
        /// <summary>
        /// Whether the AudioSource's output will bypass any effects.
        /// </summary>
        public bool BypassEffects => _bypassEffects;
        /// <summary>
        /// PanningMode mode to use which will define some behaviors of the source.
        /// </summary>
        public PanningModes PanningMode => _panningMode;
        /// <summary>
        /// Pan between -1.0 (left) and 1.0 (right).
        /// </summary>
        public float StaticPan => _staticPan;
        /// <summary>
        /// Sets the amount by which the signals of the different channels are spread between the speakers.
        /// </summary>
        public float StereoSpread => _stereoSpread;
        /// <summary>
        /// Sets how much the 3D engine has an effect on the source.
        /// </summary>
        public float SpatialBlend => _spatialBlend;
        /// <summary>
        /// Sets how the sound will be attenuated over distance.
        /// </summary>
        public AudioRolloffMode AudioRolloff => _audioRolloff;
        /// <summary>
        /// PitchModulation mode to use which will define how the sound will by played.
        /// </summary>
        public PitchModulations PitchModulation => _pitchModulation;
        /// <summary>
        /// Only used with PitchModulations.Static. Uses a static pitch.
        /// </summary>
        public float StaticPitch => _staticPitch;
        /// <summary>
        /// Only used with PitchModulations.Continuous. Uses the min pitch value as the start value.
        /// </summary>
        public float StartPitch => _startPitch;
        /// <summary>
        /// Only used with PitchModulations.Continuous. Uses the max pitch value as the end value.
        /// </summary>
        public float EndPitch => _endPitch;
        /// <summary>
        /// Only used with PitchModulations.Random. Uses the min pitch value as the minimum.
        /// </summary>
        public float MinPitch => _minPitch;
        /// <summary>
        /// Only used with PitchModulations.Random. Uses the max pitch value as the maximum.
        /// </summary>
        public float MaxPitch => _maxPitch;
        
        /// <summary>
        /// Reference to the type that these settings will be mapped to.
        /// </summary>
        [Header("Sound")]
        [SerializeField] private Sounds _type = default;
        /// <summary>
        /// Reference to the sound clip.
        /// </summary>
        [SerializeField] private AudioClip _clip = default;
        /// <summary>
        /// Volume that the sound will play at.
        /// </summary>
        [Header("Settings")]
        [SerializeField, Range(0, 1)] private float _volume = 1f;
        /// <summary>
        /// Delay in seconds before the sound will start playing.
        /// </summary>
        [SerializeField, Range(0, 120)] private float _delay = 0f;
        /// <summary>
        /// Starting time in seconds from which the sound will be played.
        /// </summary>
        [SerializeField, Range(0, 30)] private float _timeOffset = 0f;
        /// <summary>
        /// Whether the sound will play in loop.
        /// </summary>
        [Space, SerializeField] private bool _loop = default;
        /// <summary>
        /// Whether the AudioSource's output will bypass any effects.
        /// </summary>
        [SerializeField] private bool _bypassEffects = false;
        /// <summary>
        /// PanningMode mode to use which will define some behaviors of the source.
        /// </summary>
        [SerializeField, HideInInspector] private PanningModes _panningMode = PanningModes.Stereo;
        /// <summary>
        /// Pan between -1.0 (left) and 1.0 (right).
        /// </summary>
        [SerializeField, HideInInspector] private float _staticPan = 0f;
        /// <summary>
        /// Sets the amount by which the signals of the different channels are spread between the speakers.
        /// </summary>
        [SerializeField, HideInInspector] private float _stereoSpread = 1f;
        /// <summary>
        /// Sets how much the 3D engine has an effect on the source.
        /// </summary>
        [SerializeField, HideInInspector] private float _spatialBlend = 1f;
        /// <summary>
        /// Sets how the sound will be attenuated over distance.
        /// </summary>
        [SerializeField, HideInInspector] private AudioRolloffMode _audioRolloff = AudioRolloffMode.Linear;
        /// <summary>
        /// PitchModulation mode to use which will define how the sound will by played.
        /// </summary>
        [SerializeField, HideInInspector] private PitchModulations _pitchModulation = PitchModulations.Static;
        /// <summary>
        /// Only used with PitchModulations.Static. Uses a static pitch.
        /// </summary>
        [SerializeField, HideInInspector] private float _staticPitch = 1.0f;
        /// <summary>
        /// Only used with PitchModulations.Continuous. Uses the min pitch value as the start value.
        /// </summary>
        [SerializeField, HideInInspector] private float _startPitch = 1.0f;
        /// <summary>
        /// Only used with PitchModulations.Continuous. Uses the max pitch value as the end value.
        /// </summary>
        [SerializeField, HideInInspector] private float _endPitch = 1.5f;
        /// <summary>
        /// Only used with PitchModulations.Random. Uses the min pitch value as the minimum.
        /// </summary>
        [SerializeField, HideInInspector] private float _minPitch = 0.8f;
        /// <summary>
        /// Only used with PitchModulations.Random. Uses the max pitch value as the maximum.
        /// </summary>
        [SerializeField, HideInInspector] private float _maxPitch = 1.2f;
    }
}
