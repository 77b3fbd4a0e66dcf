/*
 * Lazily caches the first loaded object of type T found by Resources.FindObjectsOfTypeAll. It
 * searches again while the cache is null or destroyed.
 */
using System.Linq;
using UnityEngine;

public abstract class SingletonScriptableObject<T> : ScriptableObject
    where T : ScriptableObject
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if(!_instance)
            {
                _instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();
            }

            return _instance;
        }
    }
}
