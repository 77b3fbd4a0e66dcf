/*
 * Holds one device's XML-loaded mapping from button and axis actions to Unity keys and input axes,
 * and answers per-frame queries by polling UnityEngine.Input. GetButton and GetAxis pick the first
 * entry for the requested action, then translate its stored ids: keyboard ids are KeyCode values,
 * gamepad ids are button numbers offset into the slot set by Assign, and gamepad axes become named
 * Unity axes. GamepadId is not serialized and stays -1 until Assign is called. The static
 * GetAnyKey scans a whole device's key range for the first key in a given interaction state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Briletia.Helpers;
using UnityEngine;

namespace Briletia.InputManagement
{
	[XmlRoot(ElementName = "controlSet", Namespace = "")]
	public class ControlSet
	{
		[XmlAttribute(AttributeName = "name")]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "deviceType")]
		public InputDevices DeviceType { get; set; }

		[XmlAttribute(AttributeName = "gamepadName")]
		public string GamepadName { get; set; }

		[XmlAttribute(AttributeName = "isCustom")]
		public bool Custom { get; set; }

		/// <summary>
		/// Not read from XML; it feeds both the gamepad button offset and the Joy axis names.
		/// </summary>
		[XmlIgnore]
		public int GamepadId { get; private set; }

		// ControlSet is assigned to a specific Player 
		public void Assign(int gamepadId = 1)
		{
			// GetGamepadKey only accepts ids above 0, so Assign(0) leaves every gamepad button
			// reading false.
			GamepadId = gamepadId;
		}

		// Getting Actions
#region ACTIONS

		// Buttons
		public bool GetButton(ButtonActions action)
		{
			// If an action is listed more than once, only the first entry is used.
			var act = _buttonActions.FirstOrDefault(a => a.ActionType == action);
			if (act == null) {
				BriletiaLogger.LogWarningFormat(this, "Set '{0}' has not definition for ButtonAction '{1}'!\nReturning false.",
					Name, action.ToString());
				return false;
			}
			return GetButtonInput(act);
		}

		// Axis
		public Vector2 GetAxis(AxisActions action)
		{
			var act = _axisActions.FirstOrDefault(a => a.ActionType == action);
			if (act == null) {
				BriletiaLogger.LogWarningFormat(this, "Set '{0}' has not definition for AxisAction '{1}'!\nReturning (0, 0).",
					Name, action.ToString());
				return Vector2.zero;
			}
			return GetAxisInput(act);
		}
#endregion // ACTIONS

		// Getting Input
#region INPUT_INFO

		public static KeyCode GetAnyKey(InputTypes interactionType, InputDevices deviceType, int gamepadId = 0)
		{
			if (deviceType == InputDevices.Gamepad && gamepadId >= 0) {
				// Each slot gets a block of 20 codes: gamepadId 0 scans 330 to 349, gamepadId 2
				// scans 370 to 389.
				int gamepadOffset = FIRST_GAMEPAD_BUTTON + (gamepadId * GAMEPAD_BUTTON_AMOUNT);
				for (int i = 0; i < GAMEPAD_BUTTON_AMOUNT; i++) {
					KeyCode key = (KeyCode) (gamepadOffset + i);
					if (HasKeyInteraction(interactionType, key))
						return key;
				}
			}
			else if (deviceType == InputDevices.Keyboard) {
				// Both bounds are inclusive, as in GetKeyboardKey, so AltGr is reported too.
				for (int i = (int) KEYBOARD_FIRST; i <= (int) KEYBOARD_LAST; i++) {
					KeyCode key = (KeyCode) i;
					// Escape is never reported here, even while pressed.
					if (KEYBOARD_IGNORE.Contains(key))
						continue;
					if (HasKeyInteraction(interactionType, key))
						return key;
				}
			}
			// Also reached for InputDevices.None and for a gamepad with a negative id.
			return KeyCode.None;
		}

		public KeyCode GetAnyKey(InputTypes interactionType)
		{
			// Uses the slot this set was assigned to, so an unassigned gamepad set (GamepadId -1)
			// finds no key.
			return GetAnyKey(interactionType, DeviceType, GamepadId);
		}
#endregion // INPUT-INFO

		// Helper Methods
#region HELPERS
		// Buttons
		private bool GetButtonInput(ButtonAction button)
		{
			KeyCode key = KeyCode.None;
			KeyCode altKey = KeyCode.None;
			switch (DeviceType) {
				case InputDevices.Gamepad: 
					// An AltKey of -1, the constructor default, maps to KeyCode.None and so never
					// matches.
					key = GetGamepadKey(button.Key);
					altKey = GetGamepadKey(button.AltKey);
					break;
				case InputDevices.Keyboard: 
					key = GetKeyboardKey(button.Key);
					altKey = GetKeyboardKey(button.AltKey);
					break;
				case InputDevices.None:
					return false;
			}
			// Either binding is enough, and both are tested with the same interaction type.
			return HasKeyInteraction(button.InputType, key) || HasKeyInteraction(button.InputType, altKey);
		}

		// Axis
		private Vector2 GetAxisInput(AxisAction axis)
		{
			if (axis is GamepadAxis)
			{
				GamepadAxis gpAxis = axis as GamepadAxis;
				// Reads two axes by name from Unity's input settings, one for each component.
				Vector2 input = new Vector2(
					Input.GetAxis(GetAxisString(gpAxis.IdX)),
					Input.GetAxis(GetAxisString(gpAxis.IdY))
				);

				// Deadzone is tested per component before inversion: with deadzone 0.2, x = 0.15
				// becomes 0, and x = 0.5 with InvertX becomes -0.5. A value exactly equal to the
				// deadzone passes.
				if (Mathf.Abs(input.x) < gpAxis.Deadzone) {
					input.x = 0;
				} else if (gpAxis.InvertX) {
					input.x *= -1;
				}
				if (Mathf.Abs(input.y) < gpAxis.Deadzone) {
					input.y = 0;
				} else if (gpAxis.InvertY) {
					input.y *= -1;
				}

				return input;
			}
			else if (axis is KeyboardAxis)
			{
				KeyboardAxis kbAxis = axis as KeyboardAxis;
				// Each component is -1, 0 or 1; when both opposite keys are held, Left and Down
				// win.
				return new Vector2(
					(Input.GetKey(kbAxis.Left) ? -1 : Input.GetKey(kbAxis.Right) ? 1 : 0),
					(Input.GetKey(kbAxis.Down) ? -1 : Input.GetKey(kbAxis.Up) ? 1 : 0)
				);
			}
			else
				return new Vector2(0, 0);
		}

		// Keys
		private KeyCode GetGamepadKey(int keyId)
		{
			// Key ids 0 to 19 are buttons within the assigned gamepad's block, e.g. GamepadId 1
			// and keyId 3 give 350 + 3 = 353.
			if (GamepadId <= 0 || keyId < 0 || keyId >= GAMEPAD_BUTTON_AMOUNT)
				return KeyCode.None;
			return (KeyCode) (GamepadButtonOffset + keyId);
		}

		private KeyCode GetKeyboardKey(int keyId)
		{
			// As in GetAnyKey, both bounds are inclusive; unlike it, Escape is not filtered out here.
			if (keyId < (int) KEYBOARD_FIRST || keyId > (int) KEYBOARD_LAST)
				return KeyCode.None;
			// Keyboard ids are used as KeyCode values directly.
			return (KeyCode) keyId;
		}

		private static bool HasKeyInteraction(InputTypes interactionType, KeyCode key)
		{
			// Unbound keys return early without querying Unity.
			if (key == KeyCode.None)
				return false;
			// Press and Release are true only on the frame the key goes down or up; Hold is true
			// on every frame it is down.
			switch (interactionType) {
				case InputTypes.Press:
					return Input.GetKeyDown(key);
				case InputTypes.Hold:
					return Input.GetKey(key);
				case InputTypes.Release:
					return Input.GetKeyUp(key);
				default: break;
			}
			return false;
		}

		// Input Strings
		private string GetAxisString(string axisId)
		{
			// GamepadId 2 with axisId "3" gives "Joy2_Axis3", which must be defined as an axis in
			// Unity's input settings.
			return "Joy" + GamepadId + "_Axis" + axisId;
		}
#endregion // HELPERS

		// Setting up
#region CONTROLSET
#pragma warning disable 0169 // removes *is never used warning, they're named in xmlSerializer

		[XmlArray(ElementName = "buttons", IsNullable = true)]
		public List<ButtonAction> _buttonActions;

		/// <summary>
		/// Each element name selects the subclass created when reading, so an axis entry must be
		/// gamepadAxis or keyboardAxis.
		/// </summary>
		[XmlArray(ElementName = "axes", IsNullable = true)]
		[XmlArrayItem(ElementName = "gamepadAxis", Type = typeof(GamepadAxis))]
		[XmlArrayItem(ElementName = "keyboardAxis", Type = typeof(KeyboardAxis))]
		public List<AxisAction> _axisActions;

#pragma warning restore 0169
		public ControlSet()
		{
			// -1 marks a set not yet assigned to a gamepad slot.
			GamepadId = -1;
		}

		// Input Areas
		public const int FIRST_GAMEPAD_BUTTON	= 330; // Unity Gamepad Buttons are at Index 330 - 350
		/// <summary>
		/// Per-gamepad block size in KeyCode values, used by both GetAnyKey and
		/// GamepadButtonOffset.
		/// </summary>
		public const int GAMEPAD_BUTTON_AMOUNT	= 20;
		public const KeyCode KEYBOARD_FIRST		= KeyCode.Backspace; // Unity Keylist starts with this
		/// <summary>
		/// Keyboard ids are valid from Backspace to AltGr inclusive.
		/// </summary>
		public const KeyCode KEYBOARD_LAST		= KeyCode.AltGr;

		/// <summary>
		/// Only the static GetAnyKey consults this list.
		/// </summary>
		public static readonly KeyCode[] KEYBOARD_IGNORE = { // Some keys are problematic
			KeyCode.Escape // Unity KeyCode.Escape causes problems with ESC to exit the game behaviour
		};

		// Offset for Gamepad buttons
		private int GamepadButtonOffset {
			get {
				// Same formula as in GetAnyKey; non-gamepad sets get 0, and GetGamepadKey is only
				// called for gamepad sets.
				if (DeviceType == InputDevices.Gamepad && GamepadId >= 0)
					return FIRST_GAMEPAD_BUTTON + (GamepadId * GAMEPAD_BUTTON_AMOUNT);
				return 0;
			}
		}

		/// <summary>
		/// Key and AltKey are plain ints whose meaning depends on the owning set's DeviceType: a
		/// KeyCode value on keyboard, a button number 0 to 19 on gamepad.
		/// </summary>
		[Serializable]
		[XmlType("button")]
		public class ButtonAction
		{
			#region PARAMETER

			[XmlAttribute(AttributeName = "action")]
			public ButtonActions ActionType { get; set; }

			[XmlAttribute(AttributeName = "inputType")]
			public InputTypes InputType { get; set; }

			[XmlAttribute(AttributeName = "key")]
			public int Key { get; set; }

			[XmlAttribute(AttributeName = "altKey")]
			public int AltKey { get; set; }
			#endregion // PARAMETER

			#region METHODS

			public ButtonAction() { } // Default constructor needed for serialization process (reflection stuff)

			public ButtonAction(ButtonActions action, InputTypes input, int key, int altKey = -1)
			{
				ActionType = action;
				InputType = input;
				Key = key;
				AltKey = altKey;
			}

			/// <summary>
			/// Replaces only the chosen binding and keeps the interaction type.
			/// </summary>
			public void Rebind(int key, bool isAltKey = false)
			{
				if (isAltKey)
					AltKey = key;
				else
					Key = key;
			}
			#endregion // METHODS
		}

		/// <summary>
		/// XmlInclude lets the serializer accept both subclasses wherever an AxisAction is
		/// declared.
		/// </summary>
		[Serializable]
		[XmlInclude(typeof(GamepadAxis))]
		[XmlInclude(typeof(KeyboardAxis))]
		public abstract class AxisAction
		{
			#region PARAMETER
				
			[XmlAttribute(AttributeName = "action")]
			public AxisActions ActionType { get; set; }
			#endregion // PARAMETER

			#region METHODS

			public AxisAction() { } // Default constructor needed for serialization process (reflection stuff)

			public AxisAction(AxisActions action)
			{
				ActionType = action;
			}
			#endregion // METHODS
		}

		[Serializable]
		[XmlType("gamepadAxis")]
		public class GamepadAxis : AxisAction
		{
			#region PARAMETER

			[XmlAttribute(AttributeName = "idX")]
			public string IdX { get; set; }

			[XmlAttribute(AttributeName = "idY")]
			public string IdY { get; set; }

			/// <summary>
			/// Compared against each component's absolute value, so it applies in both directions.
			/// </summary>
			[XmlAttribute(AttributeName = "deadzone")]
			public float Deadzone { get; set; }

			[XmlAttribute(AttributeName = "invertX")]
			public bool InvertX { get; set; }

			[XmlAttribute(AttributeName = "invertY")]
			public bool InvertY { get; set; }
			#endregion // PARAMETER

			#region METHODS

			public GamepadAxis() { } // Default constructor needed for serialization process (reflection stuff)

			public GamepadAxis(AxisActions action, string idX, string idY, float deadZone, bool invertX, bool invertY) : base(action)
			{
				IdX = idX;
				IdY = idY;
				Deadzone = deadZone;
				InvertX = invertX;
				InvertY = invertY;
			}

			/// <summary>
			/// Rebinds Axis Controls on runtime.
			/// </summary>
			/// <param name="axisX">X Axis.</param>
			/// <param name="axisY">Y Axis.</param>
			public void Rebind(string axisX, string axisY)
			{
				IdX = axisX;
				IdY = axisY;
			}
			#endregion // METHODS
		}

		/// <summary>
		/// Stores KeyCodes directly; unlike button keys, they are not range-checked before polling.
		/// </summary>
		[Serializable]
		[XmlType("keyboardAxis")]
		public class KeyboardAxis : AxisAction
		{
			#region PARAMETER

			[XmlAttribute(AttributeName = "keyUp")]
			public KeyCode Up { get; set; }

			[XmlAttribute(AttributeName = "keyDown")]
			public KeyCode Down { get; set; }

			[XmlAttribute(AttributeName = "keyLeft")]
			public KeyCode Left { get; set; }

			[XmlAttribute(AttributeName = "keyRight")]
			public KeyCode Right { get; set; }
			#endregion // PARAMETER

			#region METHODS

			public KeyboardAxis() { } // Default constructor needed for serialization process (reflection stuff)

			public KeyboardAxis(AxisActions action, KeyCode up, KeyCode down, KeyCode left, KeyCode right) : base(action)
			{
				Up = up;
				Down = down;
				Left = left;
				Right = right;
			}
			#endregion // METHODS
		}
#endregion // CONTROLSET
	}
}
