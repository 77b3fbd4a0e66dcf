/*
 * Three panning modes; Fixed is the default zero value.
 */
namespace Briletia.Sound
{
    public enum PanningModes
    {
        Fixed,
        Stereo,
        Spatial
    }
}
