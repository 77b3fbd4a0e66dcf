/*
 * Objects that expose a numeric group and accept a colour together with a group number.
 */
using UnityEngine;

namespace Briletia.UI
{
    public interface IColorable
    {
        int Group { get; }

        void SetColor(Color color, int group);
    }
}
