/*
 * Sound identifiers: None is 0, menu sounds follow, and later groups start at 10 and 20.
 */
using UnityEngine;

namespace Briletia.Sound
{
    public enum Sounds
    {
        None,
        Menu_Move_01,
        Menu_Move_02,
        Menu_Select,
        Menu_Back,
        Jump_01 = 10,
        Jump_02,
        Step_01,
        Step_02,
        PointsScore = 20,
        PointsLost = 21
    }
}
