/*
 * Plays the game headlessly through a Session that takes text commands (click, wait, hold, press),
 * then checks the scene, the HUD texts, the captured log and the save file. Each test creates its
 * own Session, so Game, MarkerCount and the Text lookups work only after that. StartRound and
 * OpenNorth chain the usual opening moves. Objects are found by name or type across the whole
 * scene, so the tests depend on the scene's object names and on its three puzzles.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's jobs, played through the example's scene and commands.
/// </summary>
public class GameTests : EngineTest
{
    /// <summary>
    /// Assigned by each test, or by StartRound, before anything reads Game.
    /// </summary>
    private Session _session;

    private Game Game { get { return _session.Game; } }
    /// <summary>
    /// Looked up again on every read, so it finds the current player even after a new round has
    /// built one.
    /// </summary>
    private static Player Player { get { return Object.FindObjectOfType<Player>(); } }
    /// <summary>
    /// One child per lit puzzle: solving a puzzle drops the count, while cancelling or failing one
    /// leaves it unchanged.
    /// </summary>
    private int MarkerCount { get { return Game.PuzzleMarkerParent.childCount; } }

    /// <summary>
    /// The bool from Execute, false once the session has quit, is ignored here.
    /// </summary>
    private void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            _session.Execute(line);
        }
    }

    private void StartRound()
    {
        _session = new Session();
        // The bare click starts the round, and the wait gives the fade time to clear before tests
        // check FullscreenFade.
        Run("click", "wait 30");
    }

    /// <summary>
    /// Waits until all three puzzles are lit, walks to FastClick_North and opens it.
    /// </summary>
    private Puzzle OpenNorth()
    {
        // The wait lets all three puzzles light; holding W walks diagonally, since x and z grow
        // together, into reach of the north puzzle.
        Run("wait 480", "hold W 65", "press Space");
        return Named<Puzzle>("FastClick_North");
    }

    private void SolveFastClick(Puzzle puzzle)
    {
        // Alternates left and right presses, stopping once the puzzle closes; 30 presses is only
        // an upper bound.
        for (int i = 0; i < 30 && puzzle.IsOpen; i++)
        {
            Run(i % 2 == 0 ? "press LeftArrow" : "press RightArrow");
        }
    }

    private static T Named<T>(string name) where T : Component
    {
        // First throws if no object of that type has the name, so a missing object fails the test
        // at the lookup.
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    private static string Text(string name) { return Named<Text>(name).text; }

    [Fact]
    public void MainMenuShowsAtStartWithTheSavedRecords()
    {
        Directory.CreateDirectory(SaveFolder);
        // Writes two 32-bit ints, the high score and then the max combo level, in the order the
        // load reads them back.
        using (var writer = new BinaryWriter(File.Create(SaveFolder + "/Highscore.sav")))
        {
            writer.Write(500);
            writer.Write(7);
        }

        _session = new Session();

        Assert.Equal(500, Game.SaveFile.Highscore);
        Assert.Equal(7, Game.SaveFile.MaxComboLevel);
        Assert.True(Game.MainMenu.gameObject.activeSelf);
        Assert.False(Game.HUD.gameObject.activeSelf);
        Assert.False(Game.EndMenu.gameObject.activeSelf);
        // The play button starts as the selected object, so a confirm key can press it without the
        // mouse.
        Assert.Same(Game.PlayButton.gameObject, EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void PlayStartsARoundWithTheMapAndThePlayer()
    {
        StartRound();

        Assert.True(Game.HUD.gameObject.activeSelf);
        Assert.False(Game.MainMenu.gameObject.activeSelf);
        Assert.Equal(3, Object.FindObjectsOfType<Puzzle>().Length);
        Assert.Contains("3 Puzzles found.", Log);
        Assert.Equal(Player.States.Walking, Player.State);
        // A clear fade and a full 60-second timer show the round has started properly.
        Assert.Equal(Color.clear, Game.FullscreenFade.color);
        Assert.Equal("Time: 60", Text("TimeText"));
    }

    [Fact]
    public void PuzzlesLightUpOneByOneToTheCapWithMarkers()
    {
        StartRound();
        // After 130 frames only one marker is lit; 600 more bring it to three, the number of
        // puzzles, and no further.
        Run("wait 130");
        Assert.Equal(1, MarkerCount);

        Run("wait 600");

        Assert.Equal(3, MarkerCount);
        Assert.All(Object.FindObjectsOfType<Puzzle>(), puzzle => Assert.True(puzzle.IsInteractable));
        Transform marker = Game.PuzzleMarkerParent.GetChild(0);
        Vector3 player = Player.transform.position;
        // Markers float 3 units above the player and sit PuzzleMarkerOffsetMax away on the ground
        // plane, pointing toward puzzles that are farther off.
        Assert.Equal(player.y + 3, marker.position.y, 3);
        Assert.Equal(Game.PuzzleMarkerOffsetMax, new Vector2(marker.position.x - player.x, marker.position.z - player.z).magnitude, 3);
        Assert.StartsWith("Icon_", marker.GetComponent<SpriteRenderer>().sprite.name);
        // The tolerances allow a marker scale anywhere from about 0.5 to 1.
        Assert.InRange(marker.localScale.x, 0.49f, 1.01f);
    }

    [Fact]
    public void WalkingHopsThePlayerAlongAndTheCameraFollows()
    {
        StartRound();

        Run("hold W 30");

        Vector3 position = Player.transform.position;
        Assert.True(position.x > 1);
        // Equal x and z confirm that W moves along the diagonal.
        Assert.Equal(position.x, position.z, 3);
        Assert.True(position.y > 1);
        // Angles read back from eulerAngles wrap into 0 to 360, so a value above 300 is a forward
        // tilt during the hop.
        Assert.True(Player.transform.eulerAngles.x > 300);
        // The camera is checked one frame later, where it sits at a fixed offset of (-7, 10, -7)
        // from the player.
        Run("wait 1");
        Assert.Equal(new Vector3(Player.transform.position.x - 7, 10, Player.transform.position.z - 7), Camera.main.transform.position);
        float stoppedX = Player.transform.position.x;
        Run("wait 120");
        // Once input stops the player settles at height 0.5 and does not drift.
        Assert.Equal(0.5f, Player.transform.position.y, 3);
        Assert.Equal(stoppedX, Player.transform.position.x, 3);
    }

    [Fact]
    public void InteractionOpensTheActivePuzzleInReachOrLogsThatNoneIsNear()
    {
        StartRound();
        Run("wait 480", "press Space");
        // At spawn no puzzle lies within 1.5 units, so the press only logs.
        Assert.Contains("No active interactable found in 1.5 unit radius.", Log);

        // Space is pressed during the 65th step of walking, so the player is in reach at that
        // moment.
        Run("hold W 64", "hold W Space 1");
        float openedX = Player.transform.position.x;
        Run("wait 30");

        Puzzle north = Named<Puzzle>("FastClick_North");
        Assert.True(north.IsOpen);
        // While the puzzle is open the player stays where it was, and only the north puzzle's
        // first child, its display, is turned on.
        Assert.Equal(openedX, Player.transform.position.x, 3);
        Assert.True(north.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Named<Puzzle>("FastClick_West").IsOpen);
        Assert.Equal(Player.States.PuzzleSolving, Player.State);
    }

    [Fact]
    public void FastClickIsSolvedByPressingTheLitPromptsInTurn()
    {
        StartRound();
        Puzzle north = OpenNorth();
        // At the start the left-arrow prompt is shown in grey.
        Assert.Equal(new Color32(80, 80, 80, 255), (Color)Object.FindObjectsOfType<SpriteRenderer>().First(s => s.name == "Icon" && s.sprite.name == "Arrow_Left").color);

        SolveFastClick(north);

        Assert.True(north.IsSolved);
        Assert.False(north.IsInteractable);
        Assert.False(north.transform.GetChild(0).gameObject.activeSelf);
        // A first solve at combo x1 scores 100; the puzzle stops being interactable and loses its
        // marker.
        Assert.Equal(100, Game.StatsRuntime.Score);
        Assert.Equal(2, MarkerCount);
        Assert.Equal(Player.States.Walking, Player.State);
    }

    [Fact]
    public void FastClickFailsWhenTheFillRunsOut()
    {
        StartRound();
        Puzzle north = OpenNorth();

        // The fill lasts between 585 and 605 frames after opening; the log must show the puzzle
        // closing exactly once.
        Run("wait 585");
        Assert.True(north.IsOpen);
        Run("wait 20");

        Assert.False(north.IsOpen);
        Assert.False(north.IsSolved);
        // A timed-out puzzle stays interactable and gives no points.
        Assert.True(north.IsInteractable);
        Assert.Equal(0, Game.StatsRuntime.Score);
        Assert.Equal(Player.States.Walking, Player.State);
        Assert.Single(Log.Split("Now closing puzzle").Skip(1));
    }

    /// <summary>
    /// The key whose swatch has the shown item's colour.
    /// </summary>
    private static string SortKey(bool matching)
    {
        // The two arrays are matched by index, so swatches[i] belongs to keys[i].
        string[] swatches = { "Swatch_Left", "Swatch_Up", "Swatch_Right", "Swatch_Down" };
        string[] keys = { "LeftArrow", "UpArrow", "RightArrow", "DownArrow" };
        Color item = Named<SpriteRenderer>("Item").color;
        // With matching false it returns the first key whose swatch differs from the item's
        // colour; First throws if no key qualifies.
        return keys.First(key => (Named<SpriteRenderer>(swatches[System.Array.IndexOf(keys, key)]).color == item) == matching);
    }

    [Fact]
    public void SortIsSolvedByPressingTheDirectionOfEachItemsColour()
    {
        StartRound();
        // Holding D instead of W walks toward the east sort puzzle.
        Run("wait 480", "hold D 65", "press Space");
        Puzzle sort = Named<Puzzle>("Sort_East");
        Assert.True(sort.IsOpen);
        Assert.Contains(Named<SpriteRenderer>("Item").sprite.name, new[] { "Shirt", "Sock", "Trousers" });

        Run("press " + SortKey(true));
        // Amount counts the items left: 3 at the start and 2 after one correct press, and the
        // third correct press solves the puzzle.
        Assert.Equal("2", Named<TextMesh>("Amount").text);
        Assert.Equal(0.5f, Named<AudioSource>("SoundEffect Menu_Select").pitch);
        Run("press " + SortKey(true));
        Run("press " + SortKey(true));

        Assert.True(sort.IsSolved);
        Assert.Equal(100, Game.StatsRuntime.Score);
    }

    [Fact]
    public void SortFailsOnTheWrongColour()
    {
        StartRound();
        Run("wait 480", "hold D 65", "press Space");
        Puzzle sort = Named<Puzzle>("Sort_East");

        // One wrong colour closes the puzzle at once, without solving it.
        Run("press " + SortKey(false));

        Assert.False(sort.IsOpen);
        Assert.False(sort.IsSolved);
        Assert.Equal(Player.States.Walking, Player.State);
    }

    [Fact]
    public void EscapeCancelsThePuzzleWhichStaysLit()
    {
        StartRound();
        Puzzle north = OpenNorth();

        Run("press Escape");

        Assert.False(north.IsOpen);
        Assert.True(north.IsInteractable);
        // Escape keeps all three markers, because the cancelled puzzle stays lit.
        Assert.Equal(3, MarkerCount);
        Assert.Equal(Player.States.Walking, Player.State);
    }

    [Fact]
    public void ScoreIsMultipliedByTheComboWhichAFailureHalves()
    {
        StartRound();
        Puzzle north = OpenNorth();
        SolveFastClick(north);
        // The wait lets north light again while the player still stands beside it, so Space
        // reopens it.
        Run("wait 150", "press Space");
        SolveFastClick(north);

        // The first solve earns 100 × 1 and raises the combo to x2; the second earns 100 × 2 = 200
        // and shows "+200", giving 300 and x3.
        Assert.Equal(300, Game.StatsRuntime.Score);
        Assert.Equal("Score: 300", Text("ScoreText"));
        Assert.Equal("Combo: x3", Text("ComboText"));
        Assert.Equal("+200", Text("FloatingText(Clone)"));

        // Cancelling counts as a failure: x3 halved comes out as x1. The floating text is gone 60
        // frames later.
        Run("wait 150", "press Space", "press Escape");

        Assert.Equal("Combo: x1", Text("ComboText"));
        Run("wait 60");
        Assert.Empty(Object.FindObjectsOfType<FloatingText>());
    }

    [Fact]
    public void TheRoundEndsInTheEndMenuWithTheRecordsSavedForTheNextStart()
    {
        StartRound();
        SolveFastClick(OpenNorth());

        Run("wait 3000");
        // Keeps giving single frames with D held until the timer ends the round and the end menu
        // appears.
        while (!Game.EndMenu.gameObject.activeSelf)
        {
            Run("hold D 1");
        }
        Run("wait 1");
        float blockedX = Player.transform.position.x;
        Run("wait 60");

        // Once the round has ended, the player is Blocked and held input no longer moves it.
        Assert.Equal(blockedX, Player.transform.position.x, 3);
        Assert.True(Game.EndMenu.gameObject.activeSelf);
        Assert.False(Game.HUD.gameObject.activeSelf);
        Assert.Equal(Player.States.Blocked, Player.State);
        Assert.Equal("Score: 100", Game.EndMenuScoreText.text);
        Assert.Equal("Combo: 2", Game.EndMenuComboText.text);
        // The high score shown is the old record, 0, while this round's 100 and max combo 2 are
        // written to the save.
        Assert.Equal("Highest Score: 0", Game.EndMenuHighScoreText.text);
        Assert.Equal(new Color(0, 0.75f, 0, 1), Game.EndMenuScoreText.color);
        Assert.Equal("WifeGood", Game.WifeImage.sprite.name);
        Assert.Same(Game.EndGamePlayButton.gameObject, EventSystem.current.currentSelectedGameObject);

        // The save written at round end must survive the engine reset, so the new Session loads
        // 100 and 2 as records.
        EngineHost.Reset();
        _session = new Session();

        Assert.Equal(100, Game.SaveFile.Highscore);
        Assert.Equal(2, Game.SaveFile.MaxComboLevel);
    }

    [Fact]
    public void ReturnOrThePlayAgainButtonStartsANewRound()
    {
        StartRound();
        // Waiting 3600 frames ends the round; Return in the end menu starts the next one with the
        // timer back near zero.
        Run("wait 3600", "press Return", "wait 30");

        Assert.True(Game.HUD.gameObject.activeSelf);
        Assert.False(Game.EndMenu.gameObject.activeSelf);
        Assert.Equal(3, Object.FindObjectsOfType<Puzzle>().Length);
        Assert.Single(Object.FindObjectsOfType<Player>());
        Assert.Equal(Player.States.Walking, Player.State);
        Assert.InRange(Game.GameTimer.Elapsed, 0.0f, 0.5f);

        Run("wait 3600", "click", "wait 30");

        Assert.True(Game.HUD.gameObject.activeSelf);
        // "3 Puzzles found." appears three times: once for StartRound, once for Return and once
        // for the click.
        Assert.Equal(3, Log.Split("3 Puzzles found.").Length - 1);
    }

    [Fact]
    public void ALineThatCantBeReadIsReportedAndThePlayGoesOn()
    {
        _session = new Session();

        // Execute returns true for a line it cannot parse, so play goes on, and logs it as an
        // unknown command.
        Assert.True(_session.Execute("press Foo"));
        Assert.True(_session.Execute("wait x"));
        Run("click", "wait 30");

        Assert.Contains("Unknown command: press Foo", Log);
        Assert.Contains("Unknown command: wait x", Log);
        Assert.True(Game.HUD.gameObject.activeSelf);
    }

    [Fact]
    public void TheQuitButtonEndsThePlay()
    {
        _session = new Session();

        // Clicking the quit button is the case where Execute returns false, and HasQuit is set.
        Assert.False(_session.Execute("click QuitButton"));
        Assert.True(_session.HasQuit);
    }

    [Fact]
    public void DaylightFollowsTheRoundTimer()
    {
        _session = new Session();
        Light light = Object.FindObjectOfType<Light>();
        Assert.Equal(0.6f, light.intensity, 3);

        // After 1800 frames of the round the light has brightened from 0.6 to about 1.2 and turned
        // to about 70 degrees pitch.
        Run("click", "wait 1800");

        Assert.Equal(1.2f, light.intensity, 1);
        Assert.True(Quaternion.Angle(Quaternion.Euler(70, 0, 0), light.transform.rotation) < 2);
    }
}
