/*
 * Drives the player character from a small state machine. Walking and Carrying move the body and
 * play a hop animation, and Walking also looks for a nearby puzzle on the interaction key. Blocked
 * holds the body still, and PuzzleSolving only listens for the back key. Opening a puzzle
 * subscribes to its close event and switches to PuzzleSolving. The puzzle raises that event a
 * frame after closing, and the handler unsubscribes and returns to Walking.
 */
using System;
using System.Linq;
using UnityEngine;
using Briletia.Extensions;
using Briletia.Helpers;
using Briletia.Sound;

public class Player : MonoBehaviour
{
    #region Data Structures

    public enum States { Blocked, Walking, Carrying, PuzzleSolving }

    /// <summary>
    /// Each action is bound to an array of keys and counts as pressed when any of them is. The
    /// arrays are serialized, so the inspector can replace the defaults; an empty array never
    /// fires, since Any over no keys is false.
    /// </summary>
    [Serializable]
    public class ControlScheme
    {
        [SerializeField]
        private KeyCode[] up = new KeyCode[] { KeyCode.W, KeyCode.UpArrow };
        [SerializeField]
        private KeyCode[] down = new KeyCode[] { KeyCode.S, KeyCode.DownArrow };
        [SerializeField]
        private KeyCode[] left = new KeyCode[] { KeyCode.A, KeyCode.LeftArrow };
        [SerializeField]
        private KeyCode[] right = new KeyCode[] { KeyCode.D, KeyCode.RightArrow };
        [SerializeField]
        private KeyCode[] interaction = new KeyCode[] { KeyCode.Space, KeyCode.Return };
        [SerializeField]
        private KeyCode[] back = new KeyCode[] { KeyCode.Escape, KeyCode.Backspace };


        public bool Up { get { return GetKey(up); } }
        public bool Down { get { return GetKey(down); } }
        public bool Left { get { return GetKey(left); } }
        public bool Right { get { return GetKey(right); } }

        public bool Interaction { get { return GetKey(interaction); } }
        public bool Interaction_Down { get { return GetKeyDown(interaction); } }
        public bool Interaction_Up { get { return GetKeyUp(interaction); } }

        public bool Menu_Down { get { return GetKeyDown(back); } }

        #region Interface

        /// <summary>
        /// Maps an action to its key array, and a value without a case returns false. Back is
        /// reachable here, although the only property using it is Menu_Down.
        /// </summary>
        public bool GetKey(PlayerControls control)
        {
            switch (control)
            {
                case PlayerControls.Up:
                    return GetKey(up);
                case PlayerControls.Down:
                    return GetKey(down);
                case PlayerControls.Left:
                    return GetKey(left);
                case PlayerControls.Right:
                    return GetKey(right);
                case PlayerControls.Interaction:
                    return GetKey(interaction);
                case PlayerControls.Back:
                    return GetKey(back);
                default:
                    return false;
            }
        }

        public bool GetKeyDown(PlayerControls control)
        {
            switch (control)
            {
                case PlayerControls.Up:
                    return GetKeyDown(up);
                case PlayerControls.Down:
                    return GetKeyDown(down);
                case PlayerControls.Left:
                    return GetKeyDown(left);
                case PlayerControls.Right:
                    return GetKeyDown(right);
                case PlayerControls.Interaction:
                    return GetKeyDown(interaction);
                case PlayerControls.Back:
                    return GetKeyDown(back);
                default:
                    return false;
            }
        }

        public bool GetKeyUp(PlayerControls control)
        {
            switch (control)
            {
                case PlayerControls.Up:
                    return GetKeyUp(up);
                case PlayerControls.Down:
                    return GetKeyUp(down);
                case PlayerControls.Left:
                    return GetKeyUp(left);
                case PlayerControls.Right:
                    return GetKeyUp(right);
                case PlayerControls.Interaction:
                    return GetKeyUp(interaction);
                case PlayerControls.Back:
                    return GetKeyUp(back);
                default:
                    return false;
            }
        }

        private bool GetKey(KeyCode[] keys)
        {
            return keys.Any(key => Input.GetKey(key));
        }

        public bool GetKeyDown(KeyCode[] keys)
        {
            return keys.Any(key => Input.GetKeyDown(key));
        }

        public bool GetKeyUp(KeyCode[] keys)
        {
            return keys.Any(key => Input.GetKeyUp(key));
        }

        #endregion
    }

    #endregion

    #region Public fields

    public States State = States.Walking;
    public ControlScheme Controls { get { return _controls; } }

    #endregion

    #region Inspector fields

    [SerializeField]
    private Rigidbody _body = default;
    [SerializeField]
    private ControlScheme _controls = default;
    [SerializeField]
    private LayerMask _interactionMask = default;

    [Space]
    [SerializeField, Range(0, 15)]
    private float _speed = 5;
    [SerializeField, Range(0, 4)]
    private float _rotationSpeed = 2;
    [SerializeField]
    private bool _correctPerspective = true;

    [Space]
    [SerializeField, Range(0, 5)]
    private float _interactionRadius = 1.5f;

    [Header("'Animation'")]
    [SerializeField, Range(0, 4)]
    private float _jumpHeight = 1;
    [SerializeField, Range(0, 15)]
    private float _jumpSpeed = 0.5f;
    [SerializeField, Range(0, 180)]
    private float _maxBackLean = 15;
    [SerializeField, Range(0, 180)]
    private float _maxSideLean = 15;

    [Header("Sounds")]
    [SerializeField]
    private SoundEffect _movementSound1 = default;
    [SerializeField]
    private SoundEffect _movementSound2 = default;

    #endregion

    #region Script attributes

    private Puzzle _currentPuzzle;

    /// <summary>
    /// Hop phase in [0, 1]. Height follows sin(phase·π), so 0 and 1 are on the ground and 0.5 is
    /// the top.
    /// </summary>
    private float _jumpT = 0;
    /// <summary>
    /// UpdateMovement writes Y from this value every frame it runs, so vertical motion from
    /// elsewhere does not persist while walking or carrying.
    /// </summary>
    private float _originalY;
    private int _sideLeanDirection = 1;

    #endregion

    #region Monobehaviour

    private void Start()
    {
        _originalY = transform.position.y;
    }

    private void Update()
    {
        switch (State)
        {
            case States.Blocked:
                _body.velocity = Vector3.zero;
                break;

            case States.Walking:
                UpdateMovement();
                SearchForInteractables();
                break;

            case States.Carrying:
                UpdateMovement();
                break;

            case States.PuzzleSolving:
                CheckCancelPuzzle();
                break;

            default:
                break;
        }
    }

    #endregion

    #region Movement

    private void UpdateMovement()
    {
        // Right wins over Left and Up over Down when both are held. Normalizing keeps diagonals at
        // unit length, e.g. Right+Up gives about (0.71, 0, 0.71) instead of (1, 0, 1).
        Vector3 input = new Vector3(_controls.Right ? 1 : (_controls.Left ? -1 : 0), 0, _controls.Up ? 1 : (_controls.Down ? -1 : 0)).normalized;

        if (input != Vector3.zero)
        {
            // Turns input about the vertical axis, by 45 degrees when _correctPerspective is set
            // and 90 otherwise. Up (0, 0, 1) becomes about (0.71, 0, 0.71) or (1, 0, 0).
            input = Quaternion.Euler(0, _correctPerspective ? 45 : 90, 0) * input;

            Quaternion rotation = Quaternion.LookRotation(input, Vector3.up);
            // Turn rate is _rotationSpeed full turns per second, e.g. 2 allows at most 720 degrees
            // per second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, _rotationSpeed * 360 * Time.deltaTime);

            _body.velocity = input * _speed;

            _jumpT += _jumpSpeed * Time.deltaTime;

            // Crossing 1 ends one hop, which plays one of the two step sounds at random, flips the
            // side lean and wraps the phase, e.g. 1.03 becomes 0.03.
            if (_jumpT > 1)
            {
                (UnityEngine.Random.Range(0, 2) == 0 ? _movementSound1 : _movementSound2).Play(transform);
                _sideLeanDirection = -_sideLeanDirection;
                _jumpT %= 1;
            }
        }
        else
        {
            _body.velocity = Vector3.zero;
            // On stopping, a phase below 0.5 is mirrored to the same height on the way down, e.g.
            // 0.2 becomes 0.8 (sin 0.2π equals sin 0.8π). Moving toward 1 then lands the player
            // instead of climbing to the top first.
            if (_jumpT < 0.5f)
            {
                _jumpT = 0.5f + (0.5f - _jumpT);
            }

            _jumpT = Mathf.MoveTowards(_jumpT, 1, _jumpSpeed * Time.deltaTime);
        }

        // t is 0 at phase 0 and 1 and reaches 1 at phase 0.5, e.g. phase 0.25 gives about 0.71 of
        // _jumpHeight.
        float t = Mathf.Sin(_jumpT * Mathf.PI);
        transform.SetPosition(Axes.Y, Mathf.Lerp(_originalY, _originalY + _jumpHeight, t));

        // Folds the phase so it is 0 at both ends of a hop and 0.5 at its top, e.g. 0.7 becomes
        // 0.3. Back lean is then negated, and side lean is multiplied by the alternating
        // direction.
        float jumpRotation = _jumpT > 0.5f ? 1 - _jumpT : _jumpT;
        float backLean = -BriletiaMath.Lerp(0, _maxBackLean, jumpRotation, InterpolationTypes.Smoother);
        float sideLean = BriletiaMath.Lerp(0, _maxSideLean, jumpRotation, InterpolationTypes.Smooth);

        transform.SetRotation(Axes.X, backLean);
        transform.SetRotation(Axes.Z, sideLean * _sideLeanDirection);
    }

    #endregion

    #region Puzzle-System

    /// <summary>
    /// Runs only on the frame the interaction key goes down. It picks the nearest interactable in
    /// range, but only a Puzzle triggers anything; any other kind found nearest leaves the player
    /// unchanged.
    /// </summary>
    private void SearchForInteractables()
    {
        if (!_controls.Interaction_Down) return;

        I_Interactable closestInteractable = null;
        float minDistance = float.MaxValue;

        Collider[] overlaps = Physics.OverlapSphere(transform.position, _interactionRadius, _interactionMask, QueryTriggerInteraction.Ignore);
        foreach (var collider in overlaps)
        {
            // The interface may sit on the collider's object or a parent, so several colliders can
            // yield the same interactable. Distance is measured to its transform, not to the
            // overlapping collider.
            I_Interactable interactable = collider.GetComponentInParent<I_Interactable>();

            if (interactable != null && interactable.IsInteractable)
            {
                float distance = ((interactable as MonoBehaviour).transform.position - transform.position).magnitude;

                if (distance < minDistance)
                {
                    closestInteractable = interactable;
                    minDistance = distance;
                }
            }
        }

        if (closestInteractable == null)
        {
            Debug.LogFormat("No active interactable found in {0} unit radius.", _interactionRadius);
        }
        else if (closestInteractable is Puzzle)
        {
            _currentPuzzle = closestInteractable as Puzzle;
            _currentPuzzle.Open(this);
            // Subscribed once per opening and removed in ExitPuzzleAction, so the handler runs
            // once per puzzle session.
            _currentPuzzle.OnPuzzleClosed += ExitPuzzleAction;
            State = States.PuzzleSolving;
            _body.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Back fails the puzzle rather than exiting it, so Puzzle.Close treats cancelling like a wrong
    /// answer.
    /// </summary>
    private void CheckCancelPuzzle()
    {
        if (_controls.Menu_Down)
        {
            _currentPuzzle.Fail();
        }
    }

    /// <summary>
    /// Ignored unless a puzzle is being solved. State stays PuzzleSolving until the close event
    /// arrives a frame later.
    /// </summary>
    public void ExitPuzzle()
    {
        if (State != States.PuzzleSolving) return;
        _currentPuzzle.Exit();
    }

    /// <summary>
    /// closeType is not used, so solve, fail and exit all return the player to Walking.
    /// </summary>
    private void ExitPuzzleAction(PuzzleCloseTypes closeType)
    {
        _currentPuzzle.OnPuzzleClosed -= ExitPuzzleAction;
        _currentPuzzle = null;
        State = States.Walking;
    }

    #endregion
}
