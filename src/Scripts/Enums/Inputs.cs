/// <summary>
/// Input settings as enums with explicit values: device type, control mode, keyboard platform and
/// layout, keyboard input kinds, gamepad models and gamepad input ids. InputDeviceType's All (0)
/// stands beside the two concrete device kinds.
/// </summary>
public enum InputDeviceType
{
    All = 0,
    KeyboardMouse = 1,
    Gamepad = 2
}

/// <summary>
/// Manual is 0, so a default-initialized field selects manual control.
/// </summary>
public enum ControlModeType
{
    Manual = 0,
    AimAssist = 1,
    AutoFire = 2
}

public enum KeyboardType
{
    Windows = 0,
    Mac = 1,
}

public enum KeyboardLayoutType
{
    QWERTY = 0,
    AZERTY = 1,
}

public enum KeyboardInputType
{
    KeyBig = 0,
    KeySmall = 1,
    Arrows = 2,
    Mouse = 3,
    LeftButton = 4,
    MiddleButton = 5,
    RightButton = 6,
    Scroll = 7,
}

/// <summary>
/// Values are not grouped by vendor: PS5 is 5, after Switch at 4.
/// </summary>
public enum GamepadType
{
    XboxOne = 0,
    Xbox360 = 1,
    PS3 = 2,
    PS4 = 3,
    Switch = 4,
    PS5 = 5,
}

/// <summary>
/// None is 0, so a default value names no input; the real inputs run from 1 to 18.
/// </summary>
public enum GamepadInputId
{
    None = 0,
    ButtonEast = 1,
    ButtonNorth = 2,
    ButtonSouth = 3,
    ButtonWest = 4,
    Dpaddown = 5,
    Dpadleft = 6,
    Dpadright = 7,
    Dpadup = 8,
    Start = 9,
    Select = 10,
    LeftShoulder = 11,
    RightShoulder = 12,
    LeftStick = 13,
    RightStick = 14,
    LeftStickClick = 15,
    RightStickClick = 16,
    LeftTrigger = 17,
    RightTrigger = 18,
}
