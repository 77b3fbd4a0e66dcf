/*
 * Runs the session flow from one scene object reached through the static Handle: main menu, timed
 * game loop, then end menu with saved records. StartGame, or Return on the end menu, runs
 * RestartCo. That fades to black, clears the old map, player and markers, and calls Init to spawn
 * new ones and reset stats. It then fades back and enters the loop, where Update activates random
 * idle puzzles, each with a marker hovering near the player. When GameTimer runs out,
 * SaveHighscore compares, shows and writes the best score and combo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.IO;

using UnityEngine.EventSystems;
using System.Collections.Generic;
public class Game : MonoBehaviour
{
    public int MinComboLevel = 1;
    public int MaxComboLevel = 64;
    public int PuzzleScore = 100;

    [Header("Game")]
    public Player PlayerAsset;
    public GameObject MapAsset;

    public timer GameTimer;

    /// <summary>
    /// These are static so that the static Init and ClearGameState can reach the spawned player and
    /// map. Only one session exists at a time.
    /// </summary>
    public static CameraController Camera = null;
    static Player Player = null;
    static GameObject Map = null;

    [Header("Puzzle")]
    public int MaxConcurrentPuzzles = 8;
    public timer PuzzleRollTimer;
    private Puzzle[] PuzzlesInScene;
    
    /// <summary>
    /// Pairs an active puzzle with the marker spawned for it. RemovePuzzle destroys the marker when
    /// the puzzle leaves the list.
    /// </summary>
    class PuzzleLink
    {
        public Puzzle Puzzle;
        public SpriteRenderer PuzzleMarker;
    }
    List<PuzzleLink> PuzzleLinks = new List<PuzzleLink>();

    [Header("Puzzle Marker")]
    public Transform PuzzleMarkerParent;

    [SerializeField]
    SpriteRenderer PuzzleMarkerAsset;
    public float PuzzleMarkerOffsetMax = 3.0f;

    [Header("UI")]
    public Canvas OverlayCanvas;
    public RectTransform MainMenu;
    public RectTransform EndMenu;
    public GameHUD HUD;

    public FloatingText FloatingTextAsset;
    public Image FullscreenFade;
    public float FadeDuration = 0.2f;

    public Button PlayButton;
    public EventSystem eSys;

    public Button EndGamePlayButton;
    public Text EndMenuScoreText;
    public Text EndMenuComboText;
    public Text EndMenuHighScoreText;
    public Text EndMenuHighComboText;

    public Image WifeImage;
    public Sprite WifeGood;
    public Sprite WifeBad;

    /// <summary>
    /// StatsRuntime holds the current session. SaveFile holds the persisted bests, loaded in Start
    /// and updated in SaveHighscore.
    /// </summary>
    public static PlayerStats StatsRuntime = new PlayerStats();
    
    public static SaveFile SaveFile = new SaveFile();

    public static Game Handle;

    private const string LOGGER_GAME = "<b>Game:</b> ";
    /// <summary>
    /// Appended to Application.persistentDataPath. Its folder must match the one SaveHighscore
    /// creates.
    /// </summary>
    private const string FILE_SAVE = "/Save/Highscore.sav";

    /// <summary>
    /// Update has no branch for Restart, so nothing runs there while RestartCo fades and rebuilds.
    /// </summary>
    enum state
    {
        MainMenu,
        GameLoop,
        EndMenu,
        Restart
    }
    state State;
    
    void Awake()
    {
        // Set before any Start runs, since FloatingText and DaylightSystem reach the game only
        // through Handle.
        Handle = this;
        Camera = FindObjectOfType<CameraController>();
        PuzzleLinks.Capacity = MaxConcurrentPuzzles;

        State = state.MainMenu;
    }

    void Start()
    {
        HUD.gameObject.SetActive(false);
        MainMenu.gameObject.SetActive(true);
        EndMenu.gameObject.SetActive(false);

        eSys.firstSelectedGameObject = null;
        eSys.firstSelectedGameObject = PlayButton.gameObject;
        // Selecting the Play button gives it keyboard or pad focus without a click.
        PlayButton.Select();

        SaveFile = LoadHighscore();
    }

    /// <summary>
    /// Spawns a fresh map and player without removing old ones, so on replay it must follow
    /// ClearGameState.
    /// </summary>
    public static void Init()
    {
        Debug.Log(LOGGER_GAME + "Init");

        Debug.Log("Highscore is: " + SaveFile.Highscore);
        Debug.Log("MaxCombo is: " + SaveFile.MaxComboLevel);

        Map = Instantiate(Handle.MapAsset, Handle.transform);
        
        Player        = Instantiate(Handle.PlayerAsset, Handle.transform);
        Camera.Target = Player.transform;
        
        StatsRuntime.Score                = 0;
        StatsRuntime.ComboLevel           = 1;
		StatsRuntime.NewHighscoreAchieved = false;
		StatsRuntime.NewComboLevelAchieved = false;

        // The search runs after the map is spawned, so the map's puzzles are included.
        Handle.PuzzlesInScene = FindObjectsOfType<Puzzle>();
        // For example, 8 wanted with 5 found gives 5, so the active list can never need more
        // puzzles than exist. The field keeps the lowered value for later sessions.
        Handle.MaxConcurrentPuzzles = Mathf.Min(Handle.MaxConcurrentPuzzles, Handle.PuzzlesInScene.Length);
        Debug.Log(LOGGER_GAME + Handle.PuzzlesInScene.Length + " Puzzles found.");

        Handle.GameTimer.Restart();

        Handle.HUD.gameObject.SetActive(true);
        Handle.MainMenu.gameObject.SetActive(false);
        Handle.EndMenu.gameObject.SetActive(false);
    }

    public static void ClearGameState()
    {
        Debug.Log(LOGGER_GAME + "Clear Game State");

        // Unity's bool check is false for null or destroyed objects, so the first call, before any
        // session, skips these.
        if (Player)
        {
            Destroy(Player.gameObject);
        }

        if (Map)
        {
            Destroy(Map.gameObject);
        }

        Handle.HUD.gameObject.SetActive(false);

        /// Clear Marker List
        /// Destroy Markers
        Handle.PuzzleLinks.Clear();
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // walks the children.
        for (int i = 0; i < Handle.PuzzleMarkerParent.childCount; i++)
        {
            Destroy(Handle.PuzzleMarkerParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Each frame lerps from the current color rather than the start color, by Elapsed / Duration,
    /// so the fade eases toward DestColor. The final line snaps to it exactly. A zero Duration
    /// skips the loop.
    /// </summary>
    public IEnumerator ScreenFadeCo(Color DestColor, float Duration)
    {
        float Elapsed = 0.0f;
        while (Elapsed < Duration)
        {
            FullscreenFade.color = Color.Lerp(FullscreenFade.color, DestColor, Elapsed / Duration);
            
            Elapsed += Time.deltaTime;
            yield return null;
        }
        FullscreenFade.color = DestColor;
    }

    public IEnumerator RestartCo()
    {
        // Entering Restart first stops the EndMenu branch from starting another restart on a
        // repeated Return.
        State = state.Restart;

        yield return StartCoroutine(ScreenFadeCo(Color.black, FadeDuration));

        ClearGameState();
        // Waiting one frame lets the deferred destroys finish, so Init's FindObjectsOfType no
        // longer sees the old map's puzzles.
        yield return null;

        Init();

        yield return StartCoroutine(ScreenFadeCo(Color.clear, FadeDuration));

        State = state.GameLoop;
    }

    void Update()
    {
        switch(State)
        {
            case state.MainMenu:
                {
                    break;
                }
            case state.GameLoop:
                {

                    /// Game Loop
                    if (PuzzleLinks.Count < MaxConcurrentPuzzles && PuzzleRollTimer.Tick())
                    {
                        Puzzle Target = null;
                        do
                        {
                            Debug.Log(LOGGER_GAME + "Rolling Random Puzzle...");
                            // The integer overload of Random.Range excludes the upper bound, so
                            // every index is valid.
                            int PuzzleIndex = Random.Range(0, PuzzlesInScene.Length);
                            Target = PuzzlesInScene[PuzzleIndex];

                            if (!Target.IsInteractable)
                            {
                                Debug.Log(LOGGER_GAME + "Puzzle found (" + Target.name + ")");
                                AddPuzzle(Target);
                                PuzzleRollTimer.Restart();
                            }
                        } while (!Target.IsInteractable);
                    }

                    for (int i = 0; i < PuzzleLinks.Count; i++)
                    {
                        PuzzleLink PL = PuzzleLinks[i];

                        Puzzle Puzzle = PL.Puzzle;
                        Transform PuzzleMarker = PL.PuzzleMarker.transform;

                        Vector3 fromPlayerToPuzzle = Puzzle.transform.position - Player.transform.position;
                        // Flattened to the ground plane so the marker points at the puzzle
                        // horizontally; if the player is directly over it the length is zero and
                        // Dir is zero, so the marker sits over the player.
                        Vector3 projected = new Vector3(fromPlayerToPuzzle.x, 0.0f, fromPlayerToPuzzle.z);
                        float ProjectedLength = projected.magnitude;
                        Vector3 Dir = projected.normalized;

                        // With PuzzleMarkerOffsetMax 3, a puzzle 10 units away puts the marker 3
                        // units toward it. One 2 units away puts it over the puzzle's ground spot.
                        float MarkerOffset = Mathf.Clamp(ProjectedLength, 0.0f, PuzzleMarkerOffsetMax);
                        PuzzleMarker.position = Player.transform.position + MarkerOffset * Dir;
                        PuzzleMarker.position = PuzzleMarker.position + new Vector3(0, 3, 0);

                        // The marker pulses as sin(Time.time) swings from −1 to 1. Its scale then
                        // ranges from 0.75 × 0.67 ≈ 0.50 to 0.75 × 1.33 ≈ 1.00, with z scale kept.
                        float DownScale = 0.75f;
                        float scaleLerpRangeModifier = 0.33f;
                        float scaleLerpRange = Mathf.Sin(Time.time) * scaleLerpRangeModifier;
                        float scale = DownScale + DownScale * scaleLerpRange;
                        scale = Mathf.Clamp(scale, 0f, Mathf.Infinity);
                        PuzzleMarker.localScale = new Vector3(scale, scale, PuzzleMarker.localScale.z);
                    }

                    // When time runs out, the player is blocked and taken out of any puzzle, and
                    // the end menu gets focus. The records are then compared and saved.
                    if (GameTimer.Tick())
                    {
                        Debug.Log(LOGGER_GAME + " Time has run out.");
                        State = state.EndMenu;

                        Player.State = Player.States.Blocked;
                        Player.ExitPuzzle();

                        HUD.gameObject.SetActive(false);
                        MainMenu.gameObject.SetActive(false);
                        EndMenu.gameObject.SetActive(true);

                        eSys.firstSelectedGameObject = null;
                        eSys.firstSelectedGameObject = EndGamePlayButton.gameObject;
                        EndGamePlayButton.Select();

                        SaveHighscore();
                    }

                    GameHUD.UpdateHUD();

                    break;
                }
            case state.EndMenu:
                {
                    if (Input.GetKeyDown(KeyCode.Return))
                    {
                        StartCoroutine(RestartCo());
                    }

                    break;
                }
        }
    }

    /// Game specific..
    public static void AddPuzzle(Puzzle P)
    {
        Debug.Log(LOGGER_GAME + "Adding Puzzle (" + P.name + ")");
        SpriteRenderer PuzzleMarker = Instantiate(Handle.PuzzleMarkerAsset, Handle.PuzzleMarkerParent);
        
        PuzzleMarker.sprite = P.Icon;

        P.IsInteractable = true;

        PuzzleLink PL = new PuzzleLink();
        PL.Puzzle = P;
        PL.PuzzleMarker = PuzzleMarker;

        Handle.PuzzleLinks.Add(PL);
    }

    /// <summary>
    /// Only a puzzle in the active list is removed and rewarded. Breaking right after Remove avoids
    /// walking the shrunken list. A puzzle not in the list only logs.
    /// </summary>
    public static void RemovePuzzle(Puzzle P)
    {
        Debug.Log(LOGGER_GAME + "Removing Puzzle (" + P.name + ")");
        for (int i = 0; i < Handle.PuzzleLinks.Count; i++)
        {
            var PL = Handle.PuzzleLinks[i];
            if (PL.Puzzle == P)
            {
                P.IsInteractable = false;

                Handle.PuzzleLinks.Remove(PL);
                Destroy(PL.PuzzleMarker.gameObject);

                // Score uses the combo before it rises. At combo 3 with PuzzleScore 100, it awards
                // +300 and then sets combo to 4.
                AwardPuzzleScore(Handle.PuzzleScore);
                IncreaseComboLevel(1);
                GameHUD.UpdateHUD();

                break;
            }
        }
    }

    public static void IncurComboPenalty()
    {
        // Halves with integer division, then clamps. For example, 5 becomes 2, and 1 becomes 0,
        // which the clamp raises back to MinComboLevel.
        StatsRuntime.ComboLevel = Mathf.Clamp(StatsRuntime.ComboLevel / 2, Handle.MinComboLevel, Handle.MaxComboLevel);
        GameHUD.UpdateHUD();
    }

    public static void IncreaseComboLevel(int Value)
    {
        // Capped at MaxComboLevel, so at 64 with the default cap further increases have no effect.
        StatsRuntime.ComboLevel = Mathf.Clamp(StatsRuntime.ComboLevel + Value, Handle.MinComboLevel, Handle.MaxComboLevel);
        GameHUD.UpdateHUD();
    }

    public static void AwardPuzzleScore(int Value)
    {
        int Score = Value * StatsRuntime.ComboLevel;

        StatsRuntime.Score += Score;
        FloatingText.Create("+" + Score.ToString());
        GameHUD.UpdateHUD();
    }

    public static void SaveHighscore()
    {
        /// Save
        Debug.Log(LOGGER_GAME + "Saving Score...");

        // The flags compare against the stored bests before they are raised below. The end menu
        // therefore shows the previous bests and turns beaten values green.
        StatsRuntime.NewHighscoreAchieved = StatsRuntime.Score > SaveFile.Highscore;
        StatsRuntime.NewComboLevelAchieved = StatsRuntime.ComboLevel > SaveFile.MaxComboLevel;

        Handle.EndMenuScoreText.text = "Score: " + StatsRuntime.Score.ToString();
        Handle.EndMenuComboText.text = "Combo: " + StatsRuntime.ComboLevel.ToString();

        Handle.EndMenuHighScoreText.text = "Highest Score: " + SaveFile.Highscore.ToString();
        Handle.EndMenuHighComboText.text = "Highest Combo: " + SaveFile.MaxComboLevel.ToString();

        Color HighColor = new Color(0, 0.75f, 0.0f, 1);
        if(StatsRuntime.NewHighscoreAchieved)
        {
            Handle.EndMenuScoreText.color = HighColor;
        }
        else
        {
            Handle.EndMenuScoreText.color = Color.white;
        }

        if(StatsRuntime.NewComboLevelAchieved)
        {
            Handle.EndMenuComboText.color = HighColor;
        }
        else
        {
            Handle.EndMenuComboText.color = Color.white;
        }

        SaveFile.Highscore = Mathf.Max(SaveFile.Highscore, StatsRuntime.Score);
        SaveFile.MaxComboLevel = Mathf.Max(SaveFile.MaxComboLevel, StatsRuntime.ComboLevel);

        bool newRecordAchieved = StatsRuntime.NewHighscoreAchieved || StatsRuntime.NewComboLevelAchieved;
        // Shows WifeGood when either record was beaten, otherwise WifeBad.
        Handle.WifeImage.sprite = newRecordAchieved ? Handle.WifeGood : Handle.WifeBad;

        // Save lives under the user's writable data folder; the directory is created first so
        // FileMode.Create can write there.
        string DestinationFilePath = Application.persistentDataPath + FILE_SAVE;

        Directory.CreateDirectory(Application.persistentDataPath + "/Save/");

        // FileMode.Create replaces any earlier file. The two values are written in the order
        // LoadHighscore reads them back.
        using (FileStream file = new FileStream(DestinationFilePath, FileMode.Create))
        using (BinaryWriter writer = new BinaryWriter(file))
        {
            writer.Write(SaveFile.Highscore);
            writer.Write(SaveFile.MaxComboLevel);
        }
	}

    public static SaveFile LoadHighscore()
    {
        SaveFile load = new SaveFile();
        Debug.Log(LOGGER_GAME + "Loading Score...");

        string DestinationFilePath = Application.persistentDataPath + FILE_SAVE;

        // Without a file, both records start at zero. Nothing is written until SaveHighscore runs.
        if (File.Exists(DestinationFilePath))
        {
            using (FileStream file = new FileStream(DestinationFilePath, FileMode.Open))
            using (BinaryReader reader = new BinaryReader(file))
            {
                load.Highscore = reader.ReadInt32();
                load.MaxComboLevel = reader.ReadInt32();
            }
        }
        else
        {
            Debug.Log("No Saved Score found, creating default file");
            load.Highscore = 0;
            load.MaxComboLevel = 0;
        }
		return load;
	}

	private void ToggleUI()
	{
		HUD.gameObject.SetActive(!HUD.gameObject.activeSelf);
		MainMenu.gameObject.SetActive(!MainMenu.gameObject.activeSelf);
		EndMenu.gameObject.SetActive(!EndMenu.gameObject.activeSelf);
	}

    /// <summary>
    /// Runs the same fade, clear and Init sequence as pressing Return on the end menu.
    /// </summary>
    public void StartGame()
    {
        StartCoroutine(RestartCo());
    }

    public void QuitGame()
    {
        // Application.Quit has no effect when playing inside the editor.
        Application.Quit();
    }
}
