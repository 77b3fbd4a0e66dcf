using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game overlay: score, combo and the seconds left in the round. Game shows and hides it.
/// </summary>
public class GameHUD : MonoBehaviour
{
    [SerializeField]
    private Text _scoreText = default;
    [SerializeField]
    private Text _comboText = default;
    [SerializeField]
    private Text _timeText = default;

    /// <summary>
    /// Reads Game.StatsRuntime and Game's round timer into the HUD that Game holds.
    /// </summary>
    public static void UpdateHUD()
    {
        GameHUD hud = Game.Handle.HUD;
        timer gameTimer = Game.Handle.GameTimer;

        hud._scoreText.text = "Score: " + Game.StatsRuntime.Score;
        hud._comboText.text = "Combo: x" + Game.StatsRuntime.ComboLevel;
        hud._timeText.text = "Time: " + Mathf.Max(0, Mathf.CeilToInt(gameTimer.Duration - gameTimer.Elapsed));
    }
}
