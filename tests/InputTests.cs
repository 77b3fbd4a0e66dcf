/*
 * Checks InputManager's player slots, the shipped keyboard and gamepad control sets, ControlSet's
 * any-key scans and rebinding, the three input pollers and EnumHelper. Each test gets a new
 * InputManager on a reset engine. Key, axis and joystick-name state is set through EngineHost, and
 * Frames moves time on so that press, release and timing rules can be seen across frames.
 */
using System;
using Briletia.Helpers;
using Briletia.InputManagement;
using UnityEngine;
using Xunit;

/// <summary>
/// InputManager with the shipped control sets, ControlSet, the pollers and EnumHelper.
/// </summary>
public class InputTests : EngineTest
{
    private readonly InputManager _input;

    public InputTests()
    {
        // Added after the base constructor has reset the engine, so each test starts with all
        // slots empty.
        _input = Add<InputManager>("Input");
    }

    [Fact]
    public void AKeyboardSlotReadsButtonsAndAxesFromTheShippedSet()
    {
        int slot = _input.FillPlayerSlot(InputDevices.Keyboard);
        Assert.Equal(0, slot);
        Assert.Equal("Keyboard_Generic", _input.GetControlSet(slot).Name);

        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.SetKey(KeyCode.A, true);

        // Space drives both Menu_OK and Player_OrbCharge, and W plus A give the move vector (-1,
        // 1).
        Assert.True(_input.GetButtonAction(slot, ButtonActions.Menu_OK));
        Assert.True(_input.GetButtonAction(slot, ButtonActions.Player_OrbCharge));
        Assert.False(_input.GetButtonAction(slot, ButtonActions.Player_OrbThrow));
        Assert.Equal(new Vector2(-1, 1), _input.GetAxisAction(slot, AxisActions.Player_Move));
        Assert.Equal(KeyCode.Space, _input.GetAnyButtonDown(slot));

        // Player_OrbThrow becomes true only when Space is released in a later frame.
        Frames(1);
        EngineHost.SetKey(KeyCode.Space, false);
        Assert.True(_input.GetButtonAction(slot, ButtonActions.Player_OrbThrow));
    }

    [Fact]
    public void AGamepadSlotReadsItsOwnButtonsAndDeadzonedAxes()
    {
        EngineHost.SetJoystickNames("Pad One");
        // A gamepad slot is filled for joystick id 1, the first name set on the line above.
        int slot = _input.FillPlayerSlot(InputDevices.Gamepad, 1);
        Assert.Equal("Gamepad_Generic", _input.GetControlSet(slot).Name);

        EngineHost.SetKey((KeyCode)(350 + 1), true);
        EngineHost.SetAxis("Joy1_AxisX", 0.1f);
        EngineHost.SetAxis("Joy1_AxisY", 0.4f);

        Assert.True(_input.GetButtonAction(slot, ButtonActions.Menu_Back));
        Assert.False(_input.GetButtonAction(slot, ButtonActions.Menu_OK));
        // The X value of 0.1 is cut to 0 and Y comes back negated as -0.4; with the extra flag the
        // surviving -0.4 comes back as -1.
        Assert.Equal(new Vector2(0, -0.4f), _input.GetAxisAction(slot, AxisActions.Player_Move));
        Assert.Equal(new Vector2(0, -1), _input.GetAxisAction(slot, AxisActions.Player_Move, true));
        // The same stick still reads zero for Menu_Move.
        Assert.Equal(Vector2.zero, _input.GetAxisAction(slot, AxisActions.Menu_Move));
    }

    [Fact]
    public void FillingAndClearingSlotsRefusesWhatItCannotDo()
    {
        // Five joysticks exist, so gamepad 4 is refused only because slots 0 to 3 are all taken.
        EngineHost.SetJoystickNames("A", "B", "C", "D", "E");
        Assert.Equal(-1, _input.FillPlayerSlot(InputDevices.None));
        Assert.Equal(0, _input.FillPlayerSlot(InputDevices.Keyboard));
        // The keyboard may hold one slot only, and each gamepad id also fills just one slot.
        Assert.Equal(-1, _input.FillPlayerSlot(InputDevices.Keyboard));
        Assert.Equal(1, _input.FillPlayerSlot(InputDevices.Gamepad, 1));
        Assert.Equal(-1, _input.FillPlayerSlot(InputDevices.Gamepad, 1));
        _input.FillPlayerSlot(InputDevices.Gamepad, 2);
        _input.FillPlayerSlot(InputDevices.Gamepad, 3);
        Assert.Equal(-1, _input.FillPlayerSlot(InputDevices.Gamepad, 4));
        Assert.Contains("All player slots already occupied.", Log);

        // MAX_PLAYERS is one past the last slot; invalid indices return null, false or
        // KeyCode.None instead of throwing, and the error is logged.
        Assert.Null(_input.GetControlSet(InputManager.MAX_PLAYERS));
        Assert.Contains("Error: <b>InputManager:</b> Can't get ControlSet for player at index 4.", Log);
        Assert.False(_input.GetButtonAction(-1, ButtonActions.Menu_OK));
        Assert.Equal(KeyCode.None, _input.GetAnyButtonDown(7));

        // Clearing takes effect a frame later: the control set can still be read until Frames(1)
        // runs, and only then can the keyboard take slot 0 again.
        _input.ClearPlayerSlot(0);
        Assert.NotNull(_input.GetControlSet(0));
        Frames(1);
        Assert.Null(_input.GetControlSet(0));
        Assert.Equal(0, _input.FillPlayerSlot(InputDevices.Keyboard));
        _input.ClearPlayerSlot(9);
        Assert.Contains("Can't clear ControlSet at playerIndex 9.", Log);
    }

    [Fact]
    public void ListenForInputReportsTheKeyboardOrTheGamepadThatPressed()
    {
        EngineHost.SetJoystickNames("Pad One", "Pad Two");

        // With nothing pressed the result is KeyCode.None, device None.
        Assert.Equal(KeyCode.None, _input.ListenForInput(out InputDevices device, out int gamepadId));
        Assert.Equal(InputDevices.None, device);

        EngineHost.SetKey((KeyCode)(370 + 3), true);
        // The key number shows which gamepad pressed it: this one is reported as gamepad 2, the
        // second joystick name.
        Assert.Equal((KeyCode)373, _input.ListenForInput(out device, out gamepadId));
        Assert.Equal(InputDevices.Gamepad, device);
        Assert.Equal(2, gamepadId);

        // After a frame the still-held gamepad key is not reported; the new D press is, as
        // keyboard.
        Frames(1);
        EngineHost.SetKey(KeyCode.D, true);
        Assert.Equal(KeyCode.D, _input.ListenForInput(out device, out gamepadId));
        Assert.Equal(InputDevices.Keyboard, device);
    }

    [Fact]
    public void AnyKeyCoversAltGrButSkipsEscapeAndAnUnassignedGamepad()
    {
        EngineHost.SetKey(KeyCode.Escape, true);
        // Escape held alone is not reported as any key.
        Assert.Equal(KeyCode.None, ControlSet.GetAnyKey(InputTypes.Press, InputDevices.Keyboard));

        EngineHost.SetKey(KeyCode.AltGr, true);
        // AltGr is found on a Hold scan, and a scan for device None finds nothing.
        Assert.Equal(KeyCode.AltGr, ControlSet.GetAnyKey(InputTypes.Hold, InputDevices.Keyboard));
        Assert.Equal(KeyCode.None, ControlSet.GetAnyKey(InputTypes.Hold, InputDevices.None));

        EngineHost.SetKey((KeyCode)323, true); // a mouse button, just below the gamepads' keys
        Assert.Equal(KeyCode.None, new ControlSet { DeviceType = InputDevices.Gamepad }.GetAnyKey(InputTypes.Press));
    }

    [Fact]
    public void RebindingAButtonMovesItToTheNewKey()
    {
        ControlSet set = _input.GetControlSet(_input.FillPlayerSlot(InputDevices.Keyboard));
        // The first call moves Menu_OK to E; after the second call, with -1 and true, Space no
        // longer triggers Menu_OK and E does.
        set._buttonActions.Find(b => b.ActionType == ButtonActions.Menu_OK).Rebind((int)KeyCode.E);
        set._buttonActions.Find(b => b.ActionType == ButtonActions.Menu_OK).Rebind(-1, true);

        EngineHost.SetKey(KeyCode.Space, true);
        Assert.False(set.GetButton(ButtonActions.Menu_OK));
        EngineHost.SetKey(KeyCode.E, true);
        Assert.True(set.GetButton(ButtonActions.Menu_OK));
    }

    [Fact]
    public void PollersWaitTheInitialDelayOnceThenRepeat()
    {
        var ints = new IntInputPoller(0.5f, 0.1f);
        var vectors = new Vector2InputPoller(0.5f, 0.1f);
        var floats = new FloatInputPoller(0.5f, 0.1f);
        Func<bool> passes = () =>
        {
            // Each poller gets one update per call, and the three must agree, so they share the
            // same timing rules.
            bool i = ints.Update(1) == 1, v = vectors.Update(Vector2.one) == Vector2.one, f = floats.Update(1f) == 1f;
            Assert.True(i == v && v == f);
            return i;
        };

        // The first update passes at once. From that point 18 frames do not clear the 0.5 initial
        // delay but 31 do; after that pass, 3 frames do not clear the 0.1 repeat delay but 7 do.
        Assert.True(passes());
        Frames(18);
        Assert.False(passes());
        Frames(13);
        Assert.True(passes());
        Frames(3);
        Assert.False(passes());
        Frames(4);
        Assert.True(passes());

        // Releasing to 0 returns 0, and the next input of 1 passes at once, without a delay.
        Assert.Equal(0, ints.Update(0));
        Assert.Equal(1, ints.Update(1));
    }

    [Fact]
    public void EnumHelperListsNamesAndValues()
    {
        // Undefined values such as 9 are skipped, and 2 maps to "Release".
        Assert.Equal(new[] { "Release" }, EnumHelper.GetEnumNames<InputTypes>(new[] { 2, 9 }));
        Assert.Equal(3, EnumHelper.GetEnumNames<InputTypes>().Length);
        Assert.Contains(10, EnumHelper.GetEnumIntValues<ButtonActions>());
        Assert.Equal(AxisActions.Player_Aim, EnumHelper.GetEnumValues<AxisActions>()[2]);
        // A type that is not an enum throws ArgumentException.
        Assert.Throws<ArgumentException>(() => EnumHelper.GetEnumValues<int>());
    }
}
