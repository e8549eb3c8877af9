/*
 * Drives the host's own scenes through Game.AddScenes, Game.Click and Engine.Frame, checking the
 * menu's navigation, quitting and Level1 play by the active scene's name, object positions and the
 * Screen text. Engine.Objects, game time and Application.isPlaying are static and shared, so each
 * test first rebuilds its scene through Open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

//Each job through the host's own scenes and the scripts
public class SceneTests
{
    /// <summary>
    /// The one frame lets the new scene's scripts run Start before the test acts.
    /// </summary>
    static void Open(string Scene)
    {
        Game.AddScenes();
        SceneManager.LoadScene(Scene);
        Engine.Frame(0.25);
    }

    [Fact]
    public void StartOpensLevel1WithThreePiecesLeft()
    {
        Open("Menu");
        // Button 1 of the menu is Start.
        Game.Click(1);
        // A further frame so Level1's scripts start and fill the score text.
        Engine.Frame(0.25);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.StartsWith("Pieces left: 3  Player (-5.5, 1.15)", Game.Screen());
    }

    [Fact]
    public void CreditsThenBackReturnsToTheMenu()
    {
        Open("Menu");
        Game.Click(2);
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
        Game.Click(1);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // LoadScene cleared Credits' objects, so only the menu's three buttons are left.
        Assert.Equal(3, Game.Buttons().Count);
    }

    [Fact]
    public void ExitQuits()
    {
        Open("Menu");
        Game.Click(3);
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void KeyThatHitsAPieceMovesThePlayerBesideItAndThePieceItLeftStops()
    {
        Open("Level1");
        // Press is one quarter-second frame with the key down.
        Play.Press(KeyCode.UpArrow);
        Assert.Equal(new Vector2(-5.5f, 2.15f), Play.At("Player"));
        Play.Wait(1.5);
        Assert.Equal(0.85f, Play.At("Yellow top").x);

        Play.Press(KeyCode.RightArrow);
        Assert.Equal(new Vector2(5.5f, 2.15f), Play.At("Player"));
        Play.Wait(3);
        // After the player has left it, yellow top keeps its x.
        Assert.Equal(0.85f, Play.At("Yellow top").x);
    }

    [Fact]
    public void PinkCarriesThePlayerBetweenRows()
    {
        Open("Level1");
        Play.Press(KeyCode.UpArrow);
        // 4.5 s is 18 frames of a quarter second.
        Play.Wait(4.5); //Yellow top slides right, back, then left, out of pink right's way
        Play.Press(KeyCode.RightArrow);
        Assert.Equal(new Vector2(5.5f, 2.15f), Play.At("Player"));
        Play.Wait(3);
        Assert.Equal(new Vector2(5.5f, 1.15f), Play.At("Player"));
    }

    [Fact]
    public void WayOfWinningEndsWithNoPiecesLeft()
    {
        Open("Level1");
        Play.Press(KeyCode.RightArrow);
        Play.Wait(1.5);
        Assert.Equal(-3f, Play.At("Blue top").x);
        Play.Press(KeyCode.LeftArrow);
        Play.Wait(3);
        Assert.Equal(new Vector2(-5.5f, 2.15f), Play.At("Player"));
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.DownArrow);
        Play.Wait(3.25);
        Assert.StartsWith("Pieces left: 0", Game.Screen());
    }

    [Fact]
    public void KeyWhoseRayMeetsOnlyABorderOrNothingChangesNothing()
    {
        Open("Level1");
        string Before = Game.Screen();
        Play.Press(KeyCode.LeftArrow);
        Play.Wait(3);
        Assert.Equal(Before, Game.Screen());

        // Without the left border the left ray meets nothing, which must change nothing either.
        Engine.Objects.RemoveAll(Object => Object.name == "Border left");
        Play.Press(KeyCode.LeftArrow);
        Assert.Equal(Before, Game.Screen());
    }
}
