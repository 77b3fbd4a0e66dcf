/// <summary>
/// Five puzzle kinds numbered 0 to 4, with FastClick as the default zero value.
/// </summary>
public enum PuzzleTypes
{
    FastClick,
    Balance,
    Sort,
    Swipe,
    Fetch
}
