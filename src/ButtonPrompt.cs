/*
 * Shows an on-screen prompt for a player control as two sprites, both loaded from Resources. One
 * is a shared button background; the other is an icon picked from the control type. Setting
 * ControlType reloads both through UpdateSprites. Disabled swaps both renderers between the normal
 * and greyed color pairs. The static GetPromptIcon can also be used without an instance.
 */
using UnityEngine;

public class ButtonPrompt : MonoBehaviour
{
    [SerializeField]
    private PlayerControls _controlType;
    
    public PlayerControls ControlType
    {
        set
        {
            _controlType = value;
            UpdateSprites();
        }
        get
        {
            return _controlType;
        }
    }
    [SerializeField]
    private SpriteRenderer _shapeRenderer = null;
    
    [SerializeField]
    private SpriteRenderer _iconRenderer = null;
    
    /// <summary>
    /// The normal pair is a white shape with a dark grey icon. The disabled pair below dims the
    /// shape to mid grey and lightens the icon slightly, so the two sit closer in tone.
    /// </summary>
    private readonly Color32 SHAPE_COLOR = new Color32(255, 255, 255, 255);
    private readonly Color32 ICON_COLOR = new Color32(80, 80, 80, 255);
    
    private readonly Color32 SHAPE_DISABLED_COLOR = new Color32(150, 150, 150, 255);
    private readonly Color32 ICON_DISABLED_COLOR = new Color32(100, 100, 100, 255);
    
    /// <summary>
    /// Resources paths are relative to any Resources folder, so the sprites must live under a
    /// ButtonPrompts subfolder there. Resources paths take a forward slash on every platform.
    /// </summary>
    private static string PROMPTS_BASE_PATH = "ButtonPrompts/";
    
    private bool _disabled = false;
    
    public bool Disabled
    {
        set
        {
            _disabled = value;
            // Unlike UpdateSprites, this writes both renderers without checking them, so both must
            // be assigned before Disabled is set.
            _shapeRenderer.color = _disabled ? SHAPE_DISABLED_COLOR : SHAPE_COLOR;
            _iconRenderer.color = _disabled ? ICON_DISABLED_COLOR : ICON_COLOR;
        }
        get
        {
            return _disabled;
        }
    }

    /// <summary>
    /// Reapplies the color for the current disabled state along with the sprites, so changing the
    /// control keeps a greyed prompt greyed. A renderer left unassigned is skipped.
    /// </summary>
    private void UpdateSprites()
    {
        if(_shapeRenderer != null)
        {
            _shapeRenderer.color = _disabled ? SHAPE_DISABLED_COLOR : SHAPE_COLOR;
            _shapeRenderer.sprite = Resources.Load<Sprite>(PROMPTS_BASE_PATH + "Button_Background");
        }

        if(_iconRenderer != null)
        {
            _iconRenderer.color = _disabled ? ICON_DISABLED_COLOR : ICON_COLOR;
            _iconRenderer.sprite = GetPromptIcon(_controlType);
        }
    }

    /// <summary>
    /// Loads the control's icon sprite from a Resources folder; unknown control types give null,
    /// and a missing asset also yields null.
    /// </summary>
    public static Sprite GetPromptIcon(PlayerControls controlType)
    {
        string path = PROMPTS_BASE_PATH;
        // Each known control appends its asset name to the base path. Any other value returns
        // before loading anything.
        switch(controlType)
        {
            case PlayerControls.Up:
            {
                path += "Arrow_Up";
                break;
            }
            case PlayerControls.Down:
            {
                path += "Arrow_Down";
                break;
            }
            case PlayerControls.Left:
            {
                path += "Arrow_Left";
                break;
            }
            case PlayerControls.Right:
            {
                path += "Arrow_Right";
                break;
            }
            case PlayerControls.Interaction:
            {
                path += "Action_Button";
                break;
            }
            case PlayerControls.Back:
            {
                path += "Back_Button";
                break;
            }
            default:
            {
                return null;
            }
        }

        return Resources.Load<Sprite>(path);
    }
}
