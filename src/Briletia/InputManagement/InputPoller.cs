/*
 * Throttles a held input into repeated single-frame pulses, like key auto-repeat: the first
 * non-zero value passes at once, later ones pass only after a delay, and a zero input resets the
 * cycle. The base class holds the timing state, and each subclass applies it to its own value
 * type.
 */
using UnityEngine;

namespace Briletia.InputManagement
{
	public abstract class InputPoller<T>
	{
		protected float _initialDelay;
		protected float _repeatDelay;
		protected T _lastValue;
		/// <summary>
		/// Time.time at which the last value was passed through.
		/// </summary>
		protected float _lastTimestamp;
		protected bool _repeating;

		public InputPoller(float delay) : this(delay, delay)
		{
		}

		public InputPoller(float initialDelay, float repeatDelay)
		{
			_initialDelay = initialDelay;
			_repeatDelay = repeatDelay;
		}

		protected abstract float CurrentDelay { get; }

		public abstract T Update(T value);
	}

	public class IntInputPoller : InputPoller<int>
	{
		public IntInputPoller(float delay) : base(delay)
		{
			_lastValue = 0;
		}

		public IntInputPoller(float initialDelay, float repeatDelay) : base(initialDelay, repeatDelay)
		{
			_lastValue = 0;
		}

		/// <summary>
		/// The initial delay applies before the first repeat, and the repeat delay between later
		/// repeats.
		/// </summary>
		protected override float CurrentDelay { get { return _repeating ? _repeatDelay : _initialDelay; } }

		public override int Update(int value)
		{
			if (value == 0) {
				_lastValue = 0;
				return 0;
			}
			// With delays 0.5 and 0.1 and a held value of 1, it returns 1 at t=0, then 0 until
			// more than 0.5 s have passed, then 1 again, then 1 every 0.1 s after that. A change
			// of sign while held also waits for the delay.
			if (_lastValue == 0 || (Time.time - _lastTimestamp) > CurrentDelay) {
				_lastTimestamp = Time.time;
				_repeating = _lastValue != 0;
				_lastValue = value;
				return value;
			}
			return 0;
		}
	}

	public class FloatInputPoller : InputPoller<float>
	{
		public FloatInputPoller(float delay) : base(delay)
		{
			_lastValue = 0f;
		}

		public FloatInputPoller(float initialDelay, float repeatDelay) : base(initialDelay, repeatDelay)
		{
			_lastValue = 0f;
		}

		protected override float CurrentDelay { get { return _repeating ? _repeatDelay : _initialDelay; } }

		public override float Update(float value)
		{
			if (value == 0) {
				_lastValue = value;
				return value;
			}
			if (_lastValue == 0 || (Time.time - _lastTimestamp) > CurrentDelay) {
				_lastTimestamp = Time.time;
				_repeating = _lastValue != 0;
				_lastValue = value;
				return value;
			}
			return 0;
		}
	}

	public class Vector2InputPoller : InputPoller<Vector2>
	{
		public Vector2InputPoller(float delay) : base(delay)
		{
			_lastValue = Vector2.zero;
		}

		public Vector2InputPoller(float initialDelay, float repeatDelay) : base(initialDelay, repeatDelay)
		{
			_lastValue = Vector2.zero;
		}

		protected override float CurrentDelay { get { return _repeating ? _repeatDelay : _initialDelay; } }

		public override Vector2 Update(Vector2 value)
		{
			if (value == Vector2.zero) {
				_lastValue = value;
				return value;
			}
			if (_lastValue == Vector2.zero || (Time.time - _lastTimestamp) > CurrentDelay) {
				_lastTimestamp = Time.time;
				_repeating = _lastValue != Vector2.zero;
				_lastValue = value;
				return value;
			}
			return Vector2.zero;
		}
	}
}
