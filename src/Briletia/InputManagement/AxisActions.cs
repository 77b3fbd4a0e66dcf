/*
 * Axis actions whose XML form is the number itself; menu actions start at 0 and player actions at
 * 10.
 */
using System.Xml.Serialization;

namespace Briletia.InputManagement
{
    [System.Serializable]
    public enum AxisActions
    {
        [XmlEnum("0")]
        Menu_Move = 0,

        [XmlEnum("10")]
        Player_Move = 10,
        [XmlEnum("11")]
        Player_Aim = 11
    }
}
