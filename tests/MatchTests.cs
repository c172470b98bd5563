// Jobs 2 to 6: the countdown, the match clock, the standings and the winner; and their rules.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// There is no constructor: each test builds its own scene, through Fairground or by loading scene
/// 1 itself.
/// </summary>
public class MatchTests : Play
{
    /// <summary>
    /// Looked up afresh on each use, so every assert sees whether that crown is active at that
    /// moment.
    /// </summary>
    static GameObject CatCrown => Find("Player/Model/Armature/Head/Crown");
    static GameObject DogCrown => Find("Player2/Model/Armature/Head/Crown");

    [Fact]
    public void TheCountdownHoldsBothPlayersUntilStartThenStartsTheClock()
    {
        // Loading scene 1 directly shows the countdown from its start; Vertical is held
        // throughout, so any movement before START! would shift the player off (10, 3.3, 13).
        SceneManager.LoadScene(1);
        Type("hold Vertical 1");
        Wait(0.3f);
        var countdown = Find<TMPro.TextMeshProUGUI>("Countdown/Countdown Text");
        // The waits add up to 0.3 s for "3", 1.1 s for "2", 2.1 s for "1" and 3.1 s for START!,
        // with the match UI showing by 4.1 s.
        Assert.Equal("3", countdown.text);
        Assert.True(countdown.transform.localScale.x > 1);
        Wait(0.4f);
        Assert.True(countdown.color.a < 1);
        Wait(0.4f);
        Assert.Equal("2", countdown.text);
        Wait(1);
        Assert.Equal("1", countdown.text);
        Assert.False(Cat.enabled || Dog.enabled);
        Assert.Equal(new Vector3(10, 3.3f, 13), Find("Player").transform.position);
        Assert.False(Find("Match UI").activeSelf);
        Wait(1);
        Assert.Equal("START!", countdown.text);
        Assert.True(Cat.enabled && Dog.enabled);
        Assert.False(Find("Match UI").activeSelf);
        Wait(1);
        Type("hold Vertical 0");
        Assert.NotEqual(new Vector3(10, 3.3f, 13), Find("Player").transform.position);
        Assert.True(Find("Match UI").activeSelf);
        Assert.False(countdown.gameObject.activeSelf);
        Assert.True(Find<GameHandler>("Game Handler").isRunning);
    }

    [Fact]
    public void TheClockCountsDownFromTwoMinutesAndTheCrownedPlayerWinsAtZero()
    {
        Fairground();
        var clock = Find<TMPro.TextMeshProUGUI>("Match UI/Timer");
        Assert.Equal("01:59", clock.text);
        Assert.Equal(Color.white, clock.color);
        Enter("Player2", "Hammer");
        // The dog's three presses give it the only score, so it holds the crown when the clock
        // runs out after 120 s.
        Type("press Fire2 3");
        Wait(120);
        Assert.Equal("00:00", clock.text);
        Assert.Equal(Color.red, clock.color);
        Assert.True(Find("Winner Canvas").activeSelf);
        Assert.True(Find("Winner Canvas/P2 Win").activeSelf);
        Assert.False(Find("Winner Canvas/P1 Win").activeSelf);
        Assert.Equal("Player 2 Wins!", Text("Winner Canvas/Winner Text"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.False(Find<AudioSource>("Game Handler").isPlaying);
    }

    [Fact]
    public void TheClockIsWhiteFromThirtySecondsAndRedUnder()
    {
        Fairground();
        // 30.1 s less the 0.04 s wait leaves 30.06, shown as 00:30 in white; 0.1 s later 29.96
        // shows as 00:29 in red, so the display drops the fraction and red starts below 30.
        Find<GameHandler>("Game Handler").timeRemaining = 30.1f;
        Wait(0.04f);
        Assert.Equal("00:30", Text("Match UI/Timer"));
        Assert.Equal(Color.white, Find<TMPro.TextMeshProUGUI>("Match UI/Timer").color);
        Wait(0.1f);
        Assert.Equal("00:29", Text("Match UI/Timer"));
        Assert.Equal(Color.red, Find<TMPro.TextMeshProUGUI>("Match UI/Timer").color);
    }

    [Fact]
    public void AMatchWithNoCrownEndsInADrawOnAWinnerCanvasThatFadesInAndLeadsToTheMenu()
    {
        Fairground();
        // One second left and a 1.1 s wait end the match with no score on either side, hence the
        // draw.
        Find<GameHandler>("Game Handler").timeRemaining = 1;
        Wait(1.1f);
        Assert.Equal("It's a Draw!", Text("Winner Canvas/Winner Text"));
        Assert.False(Find("Winner Canvas/P1 Win").activeSelf || Find("Winner Canvas/P2 Win").activeSelf);
        var canvas = Find<CanvasGroup>("Winner Canvas");
        Assert.True(canvas.alpha < 0.1f);
        Wait(1);
        Assert.Equal(1f, canvas.alpha);
        // The click must leave the menu scene in place of the match: its Play button present and
        // the Game Handler gone.
        Type("click Menu");
        Assert.True(Exists("Canvas/Play"));
        Assert.False(Exists("Game Handler"));
    }

    [Fact]
    public void ANewBestColoursItsIndicatorAndTheLeaderWearsTheCrown()
    {
        Fairground();
        Enter("Player", "Hammer");
        Type("press Fire 3");
        Wait(8);
        Assert.Equal("Cat", Indicator("Hammer"));
        Assert.True(CatCrown.activeSelf);
        Enter("Player2", "Hammer");
        Type("press Fire2 5");
        Wait(8);
        Assert.Equal("5", Text("Dog UI/Scores/Hammer"));
        Assert.Equal("Dog", Indicator("Hammer"));
        Assert.False(CatCrown.activeSelf);
        Assert.True(DogCrown.activeSelf);
    }

    [Fact]
    public void ALowerScoreLeavesTheBestAndItsTextAlone()
    {
        Fairground();
        Enter("Player", "Hammer");
        Type("press Fire 5");
        Wait(8);
        Type("press Interact");
        Type("press Fire 3");
        Wait(8);
        // The second round's 3 is below the best of 5, so both the stored best and its text stay
        // at 5.
        Assert.Equal(5, Cat.PBHammer);
        Assert.Equal("5", Text("Cat UI/Scores/Hammer"));
    }

    [Fact]
    public void ATwoTwoSplitShowsNoCrownAndADogLeadCrownsTheDog()
    {
        Fairground();
        var standings = Find<GameHandler>("Game Handler");
        // The chained assignment gives each of the four bests 1; UpdateScores then refreshes each
        // of those games.
        Cat.PBHammer = Cat.PBWater = Dog.PBRing = Dog.PBMole = 1;
        foreach (var game in new[] { "Hammer", "Water", "Ring", "Mole" }) standings.UpdateScores(1, game);
        // Two booths each with Basket unplayed leaves Basket's indicator on "Starter" and no crown
        // on either head.
        Assert.Equal(new[] { "Cat", "Cat", "Dog", "Dog", "Starter" }, new[] { "Hammer", "Water", "Ring", "Mole", "Basket" }.Select(Indicator));
        Assert.False(CatCrown.activeSelf || DogCrown.activeSelf);
        // A best of 1 at Basket makes the dog's count three to two, so the dog's crown shows and
        // the cat's stays off.
        Dog.PBBasket = 1;
        standings.UpdateScores(2, "Basket");
        Assert.False(CatCrown.activeSelf);
        Assert.True(DogCrown.activeSelf);
    }
}
