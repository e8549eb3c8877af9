using System.Linq;
using UnityEngine;
using Xunit;

//The engine's scene and game time are shared by all tests
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Steps game time in frames of a quarter of a second
static class Play
{
    public static void Wait(double Seconds)
    {
        // Runs ceil(Seconds / 0.25) frames, e.g. 1.75 s gives 7; quarters add exactly in binary,
        // so the count never drifts.
        for (double Waited = 0; Waited < Seconds; Waited += 0.25)
        {
            Engine.Frame(0.25);
        }
    }

    /// <summary>
    /// The key is down in this one frame only, and the frame still advances time by 0.25 s.
    /// </summary>
    public static void Press(KeyCode Key) => Engine.Frame(0.25, Key);

    /// <summary>
    /// Throws if no object has that name.
    /// </summary>
    public static Vector2 At(string Name) => Engine.Objects.First(Object => Object.name == Name).transform.position;
}

//The rules that the level rests on, on small setups: a player, pieces, borders around them
public class RuleTests
{
    static GameObject Setup()
    {
        Engine.Objects.Clear();
        GameManager.PiecesLeft = 9; //As the game starts: with one left, an active piece at its place stops
        Game.Borders();
        GameObject PlayerObject = new GameObject("Player") { tag = "Player" };
        PlayerObject.AddComponent<Player>();
        return PlayerObject;
    }

    [Fact]
    public void PinkWithYellowAboveAndBelowStaysWhereItIs()
    {
        GameObject PlayerObject = Setup();
        Game.Box("Yellow top", "Yellow", 0, 2.65f, 11.6f, 0.5f);
        Game.Box("Yellow bottom", "Yellow", 0, -2.65f, 11.6f, 0.5f);
        VerticalPiece Pink = Game.Box("Pink", "Pink", 5.5f, 0, 0.8f, 4.6f).AddComponent<VerticalPiece>();
        Pink.PlayerObject = PlayerObject;
        // Runs every Start before Activate is called.
        Engine.Frame(0.25);

        Pink.Activate();
        Play.Wait(1.75); //By then a pink free to slide has left its place
        Assert.Equal(new Vector2(5.5f, 0), Play.At("Pink"));
    }

    [Theory]
    [InlineData(3f, 0f)] //Blue and green at their places: red is blocked both ways
    [InlineData(3.8f, 1f)] //All four off their places: red slides right
    public void RedSlidesOnlyWhileThePiecesAboveAndBelowAreOffTheirPlaces(float OuterX, float RedX)
    {
        GameObject PlayerObject = Setup();
        Game.Box("Blue top", "Blue", -OuterX, 1.15f, 2.4f, 0.8f);
        Game.Box("Green top", "Green", OuterX, 1.15f, 2.4f, 0.8f);
        Game.Box("Green bottom", "Green", -OuterX, -1.15f, 2.4f, 0.8f);
        Game.Box("Blue bottom", "Blue", OuterX, -1.15f, 2.4f, 0.8f);
        HorizontalPiece Red = Game.Box("Red", "Red", 0, 0, 4.5f, 0.7f).AddComponent<HorizontalPiece>();
        Red.PlayerObject = PlayerObject;
        Engine.Frame(0.25);

        Red.Activate();
        Play.Wait(1.75); //It starts in the next frame and slides 1.5 s later
        Assert.Equal(RedX, Play.At("Red").x);
    }

    [Fact]
    public void GameManagerCountsThePiecesNotAtTheirPlaces()
    {
        //The pieces that this setup leaves out stand at their places
        foreach (var Flag in typeof(GameManager).GetFields().Where(Field => Field.FieldType == typeof(bool)))
        {
            // A null target works only on static fields, which keep these values for the tests
            // that follow.
            Flag.SetValue(null, true);
        }
        Setup();
        GameObject BlueTop = Game.Box("Blue top", "Blue", -3.8f, 1.15f, 2.4f, 0.8f);
        BlueTop.AddComponent<HorizontalPiece>();
        Game.Box("Red", "Red", 0, 0, 4.5f, 0.7f).AddComponent<HorizontalPiece>();
        Game.Box("Pink left", "Pink", -5.5f, -0.9f, 0.8f, 4.6f).AddComponent<VerticalPiece>();
        new GameObject("GameManager").AddComponent<GameManager>();
        Engine.Frame(0.25);
        Assert.Equal(2, GameManager.PiecesLeft);

        BlueTop.transform.position = new Vector2(-3, 1.15f);
        Engine.Frame(0.25);
        Assert.Equal(1, GameManager.PiecesLeft);
    }
}
