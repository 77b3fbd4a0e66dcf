/*
 * Press, hold and release, numbered 0 to 2 and written to XML in lowercase.
 */
using System.Xml.Serialization;

namespace Briletia.InputManagement
{
    [System.Serializable]
    public enum InputTypes
    {
        [XmlEnum("press")]
        Press = 0,
        [XmlEnum("hold")]
        Hold = 1,
        [XmlEnum("release")]
        Release = 2
    }
}
