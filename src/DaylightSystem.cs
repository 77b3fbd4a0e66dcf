/*
 * Drives the attached light through a list of samples spread evenly over the game timer's
 * progress. Awake applies the first sample. Each frame, Update finds the two samples around the
 * current progress and blends rotation, color and intensity between them.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class DaylightSystem : MonoBehaviour
{
    [System.Serializable]
    public class LightSample
    {
        public Quaternion rotation { get { return Quaternion.Euler(euler); } }
		public Vector3 euler = Vector3.zero;
		public Color color = Color.white;
		[Range(0.0f, 3.0f)]
		public float intensity = 1.0f;
    }

    [SerializeField]
	LightSample[] _lightSamples;

    Light _light;

    void Awake()
    {
        _light = GetComponent<Light>();
        if (_lightSamples.Length > 0)
		{
			transform.rotation = _lightSamples[0].rotation;
			_light.color       = _lightSamples[0].color;
			_light.intensity   = _lightSamples[0].intensity;
		}
    }

    // Update is called once per frame
    void Update()
    {
        if (Game.Handle == null || _lightSamples.Length < 2)
		{
			return;
		}

		float t = Game.Handle.GameTimer.Progress;
		// With four samples, l is 1/3. Progress 0.5 first meets i * l > t at i = 2, so samples 1
		// and 2 blend with interp (0.5 − 1/3) / (1/3) = 0.5. Progress that reaches the last
		// boundary finds no pair, so Update returns and the light keeps its previous values.
		float l = 1.0f / (_lightSamples.Length - 1);

        int sourceIndex = -1;
		for (int i = 1; i < _lightSamples.Length; i++)
		{
			if (i * l >  t)
			{
				sourceIndex = i - 1;
				break;
			}
		}

		if (sourceIndex < 0)
		{
			return;
		}
		LightSample source = _lightSamples[sourceIndex];
		LightSample dest   = _lightSamples[sourceIndex + 1];
		
		float interp = (t - sourceIndex * l) / l;

		transform.rotation = Quaternion.Lerp(source.rotation, dest.rotation, interp);
		_light.color       = Color.Lerp(source.color, dest.color, interp);
		_light.intensity   = Mathf.Lerp(source.intensity, dest.intensity, interp);
    }
}
