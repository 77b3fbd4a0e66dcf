/// <summary>
/// Three values, Exit, Fail and Solve, numbered 0 to 2; Exit is the default.
/// </summary>
public enum PuzzleCloseTypes
{
    Exit,
    Fail,
    Solve
}
