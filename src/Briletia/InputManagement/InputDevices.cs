/*
 * Input device kinds, written to XML in lowercase; None is the default zero value.
 */
using System.Xml.Serialization;

namespace Briletia.InputManagement
{
    [System.Serializable]
    public enum InputDevices
    {
        [XmlEnum("none")]
        None,
        [XmlEnum("keyboard")]
        Keyboard,
        [XmlEnum("gamepad")]
        Gamepad
    }
}
