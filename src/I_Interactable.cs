/*
 * A contract for objects with a settable interactable flag and a read-only icon sprite.
 */
using UnityEngine;

public interface I_Interactable
{
    bool IsInteractable { get; set; }
    Sprite Icon { get; }
}
