/*
 * Base for interactable puzzles. It shows and hides a controls object, tracks open and solved
 * flags, and raises OnPuzzleClosed with the close kind. Subclasses supply OpenPrompt and
 * ClosePrompt and read input in their own Update while IsOpen is true. Solve, Fail and Exit all go
 * through Close, which reports to Game and defers hiding and the event by a frame.
 */
using UnityEngine;
using System.Collections;
using Briletia.Helpers;
using Briletia.Sound;

public abstract class Puzzle : MonoBehaviour, I_Interactable
{
    [SerializeField]
    private PuzzleTypes _type = default;
    [SerializeField]
    protected MeshRenderer _renderer = default;
    [SerializeField]
    private GameObject _controlsParent = default;
    [SerializeField]
    protected Sprite _icon = default;

    [Header("Sounds")]
    [SerializeField]
    private SoundEffect _solvedSound = default;
    [SerializeField]
    private SoundEffect _failedSound = default;

    /// <summary>
    /// Set by Open so subclasses can read the opener's controls; it is not cleared on close.
    /// </summary>
    protected Player _player;

    #region Tint-Blinking

    /// <summary>
    /// _tintT ping-pongs between MIN_TINT and MAX_TINT at TINT_SPEED per second, so one rise takes
    /// 0.5 / 0.5 = 1 second and a full pulse takes 2 seconds.
    /// </summary>
    private float _tintT;
    private int _tintDirection = 1;
    private const float MIN_TINT = 0;
    private const float MAX_TINT = 0.5f;
    private const float TINT_SPEED = 0.5f;

    #endregion

    #region Events

    public System.Action<PuzzleCloseTypes> OnPuzzleClosed;

    #endregion

    #region Interface

    public PuzzleTypes Type { get { return _type; } }
    public Sprite Icon { get { return _icon; } }

    public bool IsOpen { get; private set; }
    public bool IsSolved { get; private set; }
    public bool IsInteractable { get; set; }

    protected abstract void OpenPrompt();
    protected abstract void ClosePrompt();

    public void Open(Player p)
    {
        Debug.LogFormat("Now opening puzzle '{0}'", name);
        // The log runs before this guard, so repeated calls still log. Only a call while closed
        // stores the player and shows the controls.
        if (IsOpen) return;

        _player = p;
        _controlsParent.gameObject.SetActive(true);
        OpenPrompt();
        IsOpen = true;
    }

    public void Solve()
    {
        _solvedSound.Play();
        Close(PuzzleCloseTypes.Solve);
    }

    public void Fail()
    {
        _failedSound.Play();
        Close(PuzzleCloseTypes.Fail);
    }

    public void Exit()
    {
        Close(PuzzleCloseTypes.Exit);
    }

    private void Close(PuzzleCloseTypes type)
    {
        Debug.LogFormat("Now closing puzzle '{0}'", name);
        // IsOpen clears at once, so a second close before the routine runs is ignored; Game is
        // notified at once, the prompt closes a frame later.
        if (!IsOpen) return;
        IsOpen = false;

        // Exit reaches neither branch, so it incurs no penalty and leaves the puzzle unsolved.
        if (type == PuzzleCloseTypes.Fail)
        {
            Game.IncurComboPenalty();
        }
        else if (type == PuzzleCloseTypes.Solve)
        {
            IsSolved = true;
            Game.RemovePuzzle(this);
        }

        StartCoroutine(CloseRoutine(type));
    }

    private IEnumerator CloseRoutine(PuzzleCloseTypes type)
    {
        // Subscribers get the event only after the controls are hidden and ClosePrompt has run.
        yield return null;

        _controlsParent.gameObject.SetActive(false);
        ClosePrompt();

        if (OnPuzzleClosed != null)
        {
            OnPuzzleClosed(type);
        }
    }

    #endregion

    #region Monobehaviour

    protected virtual void Awake()
    {
        _controlsParent.gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        DoBlinking();
    }

    protected void DoBlinking()
    {
        if (!IsInteractable)
        {
            // Resets once after interactability ends, then skips material writes while it stays
            // off.
            if (_tintT != 0)
            {
                _tintT = 0;
                _tintDirection = 1;
                UpdateMaterialTints(0);
            }
            return;
        }

        _tintT = Mathf.Clamp(_tintT + _tintDirection * TINT_SPEED * Time.deltaTime, MIN_TINT, MAX_TINT);
        float t = BriletiaMath.Lerp(MIN_TINT, MAX_TINT, _tintT / MAX_TINT, InterpolationTypes.Smoother);

        UpdateMaterialTints(t);

        // Flips only when the clamp has pinned the value to a bound, e.g. 0.49 + 0.02 clamps to
        // 0.5, and the next frame moves down.
        if (_tintT == MIN_TINT || _tintT == MAX_TINT)
        {
            _tintDirection = -_tintDirection;
        }
    }

    private void UpdateMaterialTints(float t)
    {
        foreach (var material in _renderer.materials)
        {
            material.SetFloat("_TintEffect", t);
        }
    }

    #endregion
}
