using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Briletia.Helpers;
using UnityEngine;

namespace Briletia.InputManagement {

	public class InputManager : MonoBehaviour
	{
		public static InputManager Instance {get; private set;}

		private TextAsset[] _controlSetFiles;
		private XmlSerializer _serializer;
		private ControlSet[] _activeControls;

		#region SETUP

		private void Awake()
		{
			// Make Singleton in current scene
			if (Instance != null && Instance != this) {
				// Only this component is destroyed; its GameObject stays.
				Destroy(this);
				return;
			}
			Instance = this;

			// Collect ControlSets
			_controlSetFiles = Resources.LoadAll<TextAsset>("ControlSets/");

			BriletiaLogger.LogFormat(this, "Found {0} ControlSets!", _controlSetFiles.Length);

			// Create serializer and list of ControlSets
			_serializer = new XmlSerializer(typeof(ControlSet));
			// A null slot means the slot is free. GetFreePlayerIndex and IsRegistered both rely on
			// this.
			_activeControls = new ControlSet[MAX_PLAYERS];
		}

		#endregion
		#region CONTROLSET_MANAGEMENT

		/// <summary>
		/// Finds the corresponding ControlSet
		/// and fills in an open player slot
		/// </summary>
		public int FillPlayerSlot(InputDevices device, int gamepadId = 1)
		{
			// Returns the filled slot index, or -1 when the device is None, already registered,
			// all slots are full, or no set fits.
			if (device == InputDevices.None)
				return -1;

			if (IsRegistered(device, gamepadId))
				return -1;

			int playerIndex = GetFreePlayerIndex();
			if (playerIndex == -1) {
				BriletiaLogger.LogWarning(this, "Can't fill player slot.\nAll player slots already occupied.");
				return -1;
			}

			// Each call deserializes a new ControlSet, so players never share one instance even
			// when they use the same file.
			ControlSet set = FindControlSet(device, gamepadId);
			if (set == null) {
				BriletiaLogger.LogWarning(this, "Can't fill player slot.\nCouldn't find a compatible ControlSet.");
				return -1;
			}

			set.Assign(gamepadId);
			_activeControls[playerIndex] = set;
			return playerIndex;
		}

		/// <summary>
		/// Frees the player slot of given index.
		/// A following call to `FillPlayerSlot` will fill in this slot
		/// </summary>
		public void ClearPlayerSlot(int playerIndex)
		{
			if (playerIndex < 0 || playerIndex >= MAX_PLAYERS) {
				BriletiaLogger.LogErrorFormat(this, "Can't clear ControlSet at playerIndex {0}.\nMax Index is {1}.",
					playerIndex, MAX_PLAYERS - 1);
				return;
			}
			if (_activeControls[playerIndex] == null) {
				BriletiaLogger.LogWarningFormat(this, "Can't clear ControlSet at playerIndex {0}.\nNo ControlSet loaded.",
					playerIndex);
				return;
			}
			// The slot is freed only at the end of the frame. Until then, queries for this player
			// still work and FillPlayerSlot will not reuse the slot.
			StartCoroutine(ClearPlayerSlotRoutine(playerIndex));
		}

		private IEnumerator ClearPlayerSlotRoutine(int playerIndex)
		{
			yield return new WaitForEndOfFrame();
			_activeControls[playerIndex] = null;
		}
		#endregion

		#region ACTIONS

		/// <summary>
		/// Returns assigned ControlSet for given player index
		/// </summary>
		public ControlSet GetControlSet(int playerIndex)
		{
			if (playerIndex < 0 || playerIndex >= MAX_PLAYERS) {
				BriletiaLogger.LogErrorFormat(this, "Can't get ControlSet for player at index {0}.\nMax Index is {1}.",
					playerIndex, MAX_PLAYERS - 1);
				return null;
			}
			return _activeControls[playerIndex];
		}



		/// <summary>
		/// Returns current result value of Axis Action
		/// </summary>
		/// <param name="playerIndex">The Playerslot, try to use playerIndex from `FillPlayerSlot` call</param>
		/// <param name="action">AxisAction type - you need the according ControlSet bound to this index</param>
		/// <returns>The Axis Actions Vector2 result</returns>
		public Vector2 GetAxisAction(int playerIndex, AxisActions action, bool sign = false)
		{
			if (playerIndex < 0 || playerIndex >= MAX_PLAYERS) {
				BriletiaLogger.LogWarningFormat(this, "Can't get AxisAction for player {0}.\nMax Index is {1}.",
					playerIndex, MAX_PLAYERS - 1);
				return Vector2.zero;
			}
			if (_activeControls[playerIndex] == null) {
				BriletiaLogger.LogWarningFormat(this, "Can't get AxisAction for player {0}.\nNo ControlSet loaded.",
					playerIndex);
				return Vector2.zero;
			}
			Vector2 axis = _activeControls[playerIndex].GetAxis(action);
			if (sign) {
				// Reduces each component to -1, 0 or 1, for example (0.4, -0.7) becomes (1, -1).
				axis.x = (axis.x > 0) ? 1 : (axis.x < 0) ? -1 : 0;
				axis.y = (axis.y > 0) ? 1 : (axis.y < 0) ? -1 : 0;
			}
			return axis;
		}

		/// <summary>
		/// Returns true if specific input is triggered by player
		/// </summary>
		/// <param name="playerIndex">The Playerslot, try to use playerIndex from `FillPlayerSlot` call</param>
		/// <param name="action">ButtonAction type - you need the according ControlSet bound to this index</param>
		/// <returns>True if the mapped Input Action is triggered</returns>
		public bool GetButtonAction(int playerIndex, ButtonActions action)
		{
			if (playerIndex < 0 || playerIndex >= MAX_PLAYERS) {
				BriletiaLogger.LogWarningFormat(this, "Can't get ButtonAction for player {0}.\nMax index is {1}.",
					playerIndex, MAX_PLAYERS - 1);
				return false;
			}
			if (_activeControls[playerIndex] == null) {
				BriletiaLogger.LogWarningFormat(this, "Can't get ButtonAction for player {0}.\nNo ControlSet loaded.",
					playerIndex);
				return false;
			}
			return _activeControls[playerIndex].GetButton(action);
		}

		/// <summary>
		/// Used to get the first active input from any device
		/// </summary>
		public KeyCode ListenForInput(out InputDevices device, out int gamepadId)
		{
			// The keyboard is scanned first, then the gamepads. Gamepad ids start at 1, matching
			// the "Joy1" axis names.
			KeyCode keyboardKey = GetAnyKeyDown(InputDevices.Keyboard);
			if (keyboardKey != KeyCode.None) {
				device = InputDevices.Keyboard;
				gamepadId = 0;
				return keyboardKey;
			}
			for (int i = 1; i <= Input.GetJoystickNames().Length; i++)
			{
				KeyCode key = GetAnyKeyDown(InputDevices.Gamepad, i);
				if (key != KeyCode.None) {
					device = InputDevices.Gamepad;
					gamepadId = i;
					return key;
				}
			}
			device = InputDevices.None;
			gamepadId = -1;
			return KeyCode.None;
		}

		/// <summary>
		/// Returns the first input detected on given device
		/// </summary>
		public KeyCode GetAnyKeyDown(InputDevices device, int gamepadId = 0)
		{
			return ControlSet.GetAnyKey(InputTypes.Press, device, gamepadId);
		}

		public KeyCode GetAnyButtonDown(int playerIndex)
		{
			if (playerIndex < 0 || playerIndex >= MAX_PLAYERS) {
				BriletiaLogger.LogWarningFormat(this, "Can't get AnyButtonDown for player at index {0}.\nMax index is {1}.",
					playerIndex, MAX_PLAYERS - 1);
				return KeyCode.None;
			}
			if (_activeControls[playerIndex] == null) {
				BriletiaLogger.LogWarningFormat(this,
					"Can't get AnyButtonDown for player at index {0}.\nNo ControlSet loaded.", playerIndex, MAX_PLAYERS);
				return KeyCode.None;
			}
			return _activeControls[playerIndex].GetAnyKey(InputTypes.Press);
		}
#endregion

		#region HELPERS

		private int GetFreePlayerIndex()
		{
			for (int i = 0; i < MAX_PLAYERS; i++) {
				if (_activeControls[i] == null)
					return i;
			}
			return -1;
		}

		private bool IsRegistered(InputDevices device, int gamepadId = 1)
		{
			if (device == InputDevices.None)
				return false;
			for (int i = 0; i < MAX_PLAYERS; i++) {
				if (_activeControls[i] != null && _activeControls[i].DeviceType == device) {
					// Only one keyboard slot is allowed, whatever gamepadId is passed.
					if (device == InputDevices.Keyboard)
						return true;
					if (_activeControls[i].GamepadId == gamepadId)
						return true;
				}
			}
			return false;
		}

		private ControlSet FindControlSet(InputDevices device, int gamepadId = 1, string setName = null)
		{
			if (device == InputDevices.None) {
				BriletiaLogger.LogWarningFormat(this, "Can't find ControlSet for device \"{0}\"", device.ToString());
				return null;
			}

			// Check for connected Gamepad
			string gamepadName = null;
			if (device == InputDevices.Gamepad) {
				// Gamepad ids start at 1 but Unity's joystick name array starts at 0.
				int gpIndex = gamepadId -1;
				var gamepads = Input.GetJoystickNames();
				// On these errors gamepadName stays null, so only a generic set (fit 1) can still
				// be chosen.
				if (gpIndex >= gamepads.Length) {
					BriletiaLogger.LogErrorFormat(this, "No joystick found at index '{0}', only {1} joysticks available!",
						gpIndex, gamepads.Length);
				}
				else if (string.IsNullOrEmpty(gamepads[gpIndex])) {
					BriletiaLogger.LogErrorFormat(this, "Joystick at index '{0}' is not connected (NULL)!",
						gpIndex);
				}
				else {
					gamepadName = gamepads[gpIndex];
					BriletiaLogger.LogFormat(this, "Got Input from Gamepad at index '{0}': {1}",
						gamepadId, gamepadName);
				}
			}

			// Try to find best ControlSet
			int currentFit = 0;
			// Sets the best score possible for this request: 3 for an exact set name, 2 for a
			// gamepad-name match, 1 for a generic set. Scanning keeps improving the choice up to
			// this limit.
			int optimalFit = !string.IsNullOrEmpty(setName) ? 3 : !string.IsNullOrEmpty(gamepadName) ? 2 : 1;
			TextAsset chosenFile = null;
			string bestFitName = "";
			foreach (var file in _controlSetFiles) {

				// Create XML Doc
				System.Xml.Linq.XDocument xmlFile =
					System.Xml.Linq.XDocument.Parse(file.text);
				if (xmlFile == null) {
					BriletiaLogger.LogWarningFormat(this, "Invalid ControlSet: '{0}'.\nWas the file manually modified?",
						file.name);
					continue;
				}

				// Check Device Type
				if (xmlFile.Root.Attribute("deviceType").Value != device.ToString().ToLower())
					continue;

				// Read traits from ControlSet
				string xName = xmlFile.Root.Attribute("name").Value;
				// Every file must carry the name and gamepadName attributes, or this throws.
				string xGamepad = xmlFile.Root.Attribute("gamepadName").Value;

				// Handling conditions
				Action<int, Func<bool>> tryForFit = (fitValue, condition) => {
					// The check skips fits no better than the current one, and fits above the best
					// score reachable for this request. The second rule also keeps gamepadName
					// from being used while it is null.
					if (fitValue <= currentFit || fitValue > optimalFit)
						return;
					if (condition()) {
						currentFit = fitValue;
						chosenFile = file;
						bestFitName = xName;
					}
				};
				tryForFit(3, () => (xName == setName));
				// Matches when the connected pad's name contains the file's gamepadName, ignoring
				// case.
				tryForFit(2, () => (!String.IsNullOrEmpty(xGamepad) && gamepadName.Contains(xGamepad, StringComparison.OrdinalIgnoreCase)));
				tryForFit(1, () => (xName.Contains(GENERIC_INPUT_DEVICE, StringComparison.OrdinalIgnoreCase)));
			}
			// check if we found a ControlSet
			if (chosenFile == null) {
				BriletiaLogger.LogErrorFormat(this,
					"Couldn't find any usable ControlSet for Device: '{0}', GamepadID: '{1}'{2}.\nLooked at {3} ControlSets, are you missing a generic one?",
					device, gamepadId, 
					string.IsNullOrEmpty(setName) ? "" : string.Format(", SetName: {0}", setName),
					_controlSetFiles.Length);
				return null;
			}

			// Got our ControlSet
			BriletiaLogger.LogFormat(this, "Assigning ControlSet '{0}'", bestFitName);
			// Only the chosen file is fully deserialized. The other files were only parsed to read
			// their attributes.
			return _serializer.Deserialize(new StringReader(chosenFile.text)) as ControlSet;
		}

#endregion // HELPERS

		#region CONSTANTS

		public const int MAX_PLAYERS = 4;
		public const string GENERIC_INPUT_DEVICE = "generic";
		/// <summary>
		/// MAX_GAMEPAD_INDEX is not used anywhere in these files.
		/// </summary>
		public const int MAX_GAMEPAD_INDEX = 8;
#endregion
	}
}
