using System.Collections.Generic;
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Sound
{
    /// <summary>
    /// Maps sound types and their settings.
    /// </summary>
    [CreateAssetMenu(fileName = "SoundSettingsMapper", menuName = "Briletia/Sound/SoundSettingsMapper", order = 1)]
    public class SoundSettingsMapper : SingletonScriptableObject<SoundSettingsMapper>
    {
        /// <summary>
        /// Dictionary of declared sound settings.
        /// </summary>
        public Dictionary<Sounds, SoundSetting> Settings => _settings;
        
        /// <summary>
        /// Dictionary of declared sound settings.
        /// </summary>
        [SerializeField, HideInInspector] private Dictionary<Sounds, SoundSetting> _settings = null;

        /// <summary>
        /// Awake callback of the class.
        /// </summary>
        void Awake()
        {
            Scan();
        }

        /// <summary>
        /// Retrieves the SoundSetting linked to a specific Sound type.
        /// </summary>
        /// <param name="sound">Type that the setting is mapped to</param>
        /// <returns>Reference to the setting mapped to the specified sound</returns>
        public SoundSetting GetSoundSetting(Sounds sound)
        {
            // Covers lookups made before Awake has filled the map.
            if (null == _settings)
                Scan();

            if (!_settings.ContainsKey(sound))
            {
                // A missing entry is only logged in play mode, so editor lookups stay quiet;
                // callers must still handle the null result.
                if (Application.isPlaying)
                    BriletiaLogger.LogErrorFormat(this, "No SoundSetting defined for type '{0}'", sound);
                return null;
            }
            return _settings[sound];
        }

        /// <summary>
        /// Scans the resources for defined settings.
        /// </summary>
        public void Scan()
        {
            // Loads every SoundSetting asset under a Resources folder named SoundSettings; assets
            // elsewhere are never mapped.
            var newSettings = Resources.LoadAll<SoundSetting>("SoundSettings/");
            // Rebuilds the map from scratch, so settings removed from resources disappear after a
            // rescan.
            _settings = new Dictionary<Sounds, SoundSetting>();
            foreach (var newSetting in newSettings)
            {
                // The first asset loaded for a type wins; later ones with the same type are logged
                // and skipped.
                if (_settings.ContainsKey(newSetting.Type))
                {
                    BriletiaLogger.LogErrorFormat(this,
                        "Skipping setting '{0}' because of duplicate type '{1}'.", newSetting.name, newSetting.Type);
                    continue;
                }
                _settings.Add(newSetting.Type, newSetting);
            }
        }
    }
}
