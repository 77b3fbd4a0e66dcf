/*
 * Runs a button-mashing puzzle. Each press of the active prompt's control nudges a marker toward
 * its target, while a fill bar creeps forward on its own. The marker reaching its end solves the
 * puzzle, and the fill reaching its end fails it. Both kinds of progress live only in the sprites'
 * local X positions, read back each frame with InverseLerp.
 */
using UnityEngine;
using Briletia.Extensions;
using Briletia.Sound;

public class Puzzle_FastClick : Puzzle
{
	[Header("Fast Click")]
	[SerializeField]
	private float _spritesOffset = default;

	[Space]
    [SerializeField]
    private SpriteRenderer _fillSprite = default;
    [SerializeField, Range(0f, 1f)]
    private float _autoFillSpeed = default;

    [SerializeField]
    private SpriteRenderer _markerSprite = default;
    [SerializeField, Range(0, 0.1f)]
    private float _markerMovement = default;

    [Space]
    [SerializeField]
    private ButtonPrompt[] _prompts = default;
    [SerializeField]
    private PlayerControls[] _promptControls = default;
	
	[Header("Sounds")]
	[SerializeField]
	private SoundEffect _leftPromptEffect = default;
	[SerializeField]
	private SoundEffect _rightPromptEffect = default;

    private int _currentPromptIndex;
    private ButtonPrompt CurrentPrompt { get { return _prompts[_currentPromptIndex]; } }

    private const float FILL_START_X = -4.6f;
    private const float FILL_TARGET_X = 0;
    private const float MARKER_START_X = -1.96f;
    private const float MARKER_TARGET_X = 1.96f;

    protected override void OpenPrompt()
    {
        _fillSprite.transform.SetLocalPosition(Axes.X, FILL_START_X);
        _markerSprite.transform.SetLocalPosition(Axes.X, MARKER_START_X);

        _currentPromptIndex = 0;

        for (int i = 0; i < _prompts.Length; i++)
        {
            // Needs _promptControls to be at least as long as _prompts. Only the first prompt
            // starts enabled.
            _prompts[i].ControlType = _promptControls[i];
            _prompts[i].Disabled = i != _currentPromptIndex;
        }
    }

    protected override void ClosePrompt()
    {

    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Update()
    {
        base.Update();

        if (!IsOpen) return;

        if (_player.Controls.GetKeyDown(CurrentPrompt.ControlType))
        {
			if (_currentPromptIndex == 0)
			{
				_leftPromptEffect.Play(transform);
			}
			else
			{
				_rightPromptEffect.Play(transform);
			}
			
            // Each correct press adds _markerMovement of the full track, e.g. 0.05 needs 20
            // presses. Clamping to 1 makes the lerp land on MARKER_TARGET_X for the equality test.
            float markerT = Mathf.InverseLerp(MARKER_START_X, MARKER_TARGET_X, _markerSprite.transform.localPosition.x);
            markerT = Mathf.Clamp01(markerT + _markerMovement);
            float markerX = Mathf.Lerp(MARKER_START_X, MARKER_TARGET_X, markerT);
            _markerSprite.transform.SetLocalPosition(Axes.X, markerX);

            if (markerX == MARKER_TARGET_X)
            {
                Solve();
                return;
            }
            else
            {
                CurrentPrompt.Disabled = true;

                _currentPromptIndex++;
                // Wraps to the first prompt, so with two prompts the player must alternate
                // controls. A press of an inactive prompt's control does nothing.
                _currentPromptIndex %= _prompts.Length;

                CurrentPrompt.Disabled = false;
            }
        }

        // Also runs on frames with a press, unless that press solved the puzzle. An _autoFillSpeed
        // of 0.1 fills the bar in 10 seconds.
        float t = Mathf.InverseLerp(FILL_START_X, FILL_TARGET_X, _fillSprite.transform.localPosition.x);
        t = Mathf.Clamp01(t + _autoFillSpeed * Time.deltaTime);
        float x = Mathf.Lerp(FILL_START_X, FILL_TARGET_X, t);
        _fillSprite.transform.SetLocalPosition(Axes.X, x);

        if (x == FILL_TARGET_X)
        {
            Fail();
        }
    }
}
