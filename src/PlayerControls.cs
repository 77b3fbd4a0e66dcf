/*
 * Six player controls: four directions from Up at 0, then Interaction and Back.
 */
using Briletia.InputManagement;

public enum PlayerControls
{
    Up,
    Down,
    Left,
    Right,
    Interaction,
    Back
}
