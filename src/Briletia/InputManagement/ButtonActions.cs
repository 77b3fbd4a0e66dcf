/*
 * Button actions numbered in groups, with menu actions from 0 and player actions from 10. Each
 * XmlEnum string repeats the number, so XML serialization writes and reads the numeric code
 * instead of the member name.
 */
using System.Xml.Serialization;

namespace Briletia.InputManagement
{
    [System.Serializable]
    public enum ButtonActions
    {
        [XmlEnum("0")]
        Menu_OK = 0,
        [XmlEnum("1")]
        Menu_Back = 1,
        [XmlEnum("2")]
        Menu_Start = 2,
        [XmlEnum("3")]
        Menu_PreviousTab = 3,
        [XmlEnum("4")]
        Menu_NextTab = 4,

        [XmlEnum("10")]
        Player_OrbCharge = 10,
        [XmlEnum("11")]
        Player_OrbThrow = 11,
        [XmlEnum("12")]
        Player_OrbRetract = 12,
        [XmlEnum("13")]
        Player_Melee = 13
    }
}
