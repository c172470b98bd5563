// Jobs 10 to 14: the five booths played by the cat; and the rules that their scores rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so the constructor's Fairground call runs before every
/// one of them.
/// </summary>
public class BoothTests : Play
{
    public BoothTests() => Fairground();

    /// <summary>
    /// Matches whole names, so copies are counted by the "(Clone)" suffix that Instantiate adds to
    /// a copied root object.
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(g => g.name == name);

    /// <summary>
    /// Polls in 0.02 s waits, at most 1500 of them or 30 s of game time, then asserts, so a
    /// condition that never holds fails the test rather than hanging it.
    /// </summary>
    static void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 1500 && !condition(); i++) Wait(0.02f);
        Assert.True(condition());
    }

    [Fact]
    public void HammerScoresEachFirePressWithItsMalletEffectAndSound()
    {
        Enter("Player", "Hammer");
        Type("press Fire 12");
        Assert.Equal("12", Text("Hammer UI/P1/Score"));
        Assert.Equal(348, Find("Hammer/Mallet").transform.eulerAngles.z, 0.01);
        Assert.Equal(0.34f, Find("Hammer/Tower/Hit").transform.localScale.x, 0.001);
        Wait(5);
        // GetComponents lists components in the order they were attached, so index 0 and 1 are the
        // first and second AudioSource on the booth.
        var sounds = Find<HammerMinigame>("Hammer").GetComponents<AudioSource>();
        Assert.True(sounds[0].isPlaying);
        Assert.False(sounds[1].isPlaying);
        Wait(3);
        Assert.Equal(0.1f, Find("Hammer/Tower/Hit").transform.localScale.x, 0.001);
        Assert.Equal("12", Text("Cat UI/Scores/Hammer"));
        Assert.Equal("Cat", Indicator("Hammer"));
    }

    [Fact]
    public void HammerPlaysItsSecondSoundFromFortyOn()
    {
        Enter("Player", "Hammer");
        Type("press Fire 40");
        Wait(4);
        var sounds = Find<HammerMinigame>("Hammer").GetComponents<AudioSource>();
        Assert.False(sounds[0].isPlaying);
        Assert.True(sounds[1].isPlaying);
        Assert.Equal(0.5f, sounds[1].time);
    }

    [Fact]
    public void WaterGunPelletsThatHitTheSwingingTargetScore()
    {
        Enter("Player", "Watergun");
        var game = Find<WaterMinigame>("Watergun");
        var target = Find("Watergun/Targets/Target").transform;
        var start = target.position;
        Type("hold Fire");
        Wait(2.1f);
        Assert.NotEqual(start, target.position);
        Assert.True(game.GetComponent<AudioSource>().isPlaying);
        Assert.InRange(Count("Pellet(Clone)"), 16, 18);
        Assert.InRange(game.score, 20, 35);  // one a pellet at most: 35 are fired in 2.1 s
        Type("hold Horizontal 1");
        Wait(0.1f);
        Type("hold Horizontal 0");
        Assert.Equal(61, game.waterGun.transform.eulerAngles.y, 0.1);
        Type("hold Fire 0");
        Wait(1.1f);
        Assert.Equal(0, Count("Pellet(Clone)"));
        Assert.False(game.GetComponent<AudioSource>().isPlaying);
        Wait(7);
        Assert.Equal(56, game.waterGun.transform.eulerAngles.y, 0.1);
        Assert.Equal(game.score.ToString(), Text("Cat UI/Scores/Water"));
    }

    [Fact]
    public void ABasketballThroughTheHoopScoresWithASwishAndSoundsOnTheFloor()
    {
        Enter("Player", "Basketball");
        Type("hold Power");
        Wait(1);
        // Power is set back to 0 before Fire is pressed, so the throw happens with whatever one
        // second of holding built up.
        Type("hold Power 0");
        Type("press Fire");
        Wait(2);
        Assert.Equal(1, Find<BasketBallMinigame>("Basketball").score);
        Assert.True(Find<AudioSource>("Basketball/Hoop").isPlaying);
        Assert.True(Find<AudioSource>("Ball(Clone)").isPlaying);
        Wait(9);
        // The waits put this 11 s after the throw, when no ball copy may remain, and the next
        // check 14.5 s after it, when the cat's board must show the score.
        Assert.Equal(0, Count("Ball(Clone)"));
        Wait(3.5f);
        Assert.Equal("1", Text("Cat UI/Scores/Basket"));
    }

    [Fact]
    public void PowerHeldDownNeverShortensAnArrowBelowItsStartOrThrowsBackwards()
    {
        Enter("Player", "Basketball");
        Enter("Player2", "RingToss");
        var hoopArrow = Find("Basketball/Arrow").transform;
        var ringArrow = Find("RingToss/Arrow").transform;
        // Power held at -1 for 2 s pushes both arrows to shrink; each must stay at its start
        // length of 1 and still throw forward.
        Type("hold Power -1");
        Type("hold Power2 -1");
        Wait(2);
        Type("hold Power 0");
        Type("hold Power2 0");
        Assert.Equal(1, hoopArrow.localScale.z);
        Assert.Equal(1, ringArrow.localScale.z);
        Type("press Fire");
        Type("press Fire2");
        // A positive dot product means the launch velocity has a part along the arrow's forward,
        // so the object is not thrown backwards.
        Assert.True(Dot(Find<Rigidbody>("Ball(Clone)").linearVelocity, hoopArrow.forward) > 0);
        Assert.True(Dot(Find<Rigidbody>("RingToss/Ring(Clone)").linearVelocity, ringArrow.forward) > 0);
    }

    /// <summary>
    /// Sum of the component products: positive when the vectors are less than 90 degrees apart,
    /// e.g. (0,1,2)·(0,0,1) = 2.
    /// </summary>
    static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    [Fact]
    public void HitsDoNotCountWhileABoothIsIdle()
    {
        var hoop = Find("Basketball/Hoop").transform;
        // No booth was entered, so this ball is dropped by hand one unit above the hoop to fall
        // into it; neither a point nor the hoop's sound may follow.
        UnityEngine.Object.Instantiate(Find("Prefabs/Ball"), hoop.position + Vector3.up, hoop.rotation);
        Wait(1);
        Assert.Equal(0, Find<BasketBallMinigame>("Basketball").score);
        Assert.False(Find<AudioSource>("Basketball/Hoop").isPlaying);
    }

    [Fact]
    public void TheHammerOnARisenMoleKnocksItDownAndScores()
    {
        Enter("Player", "Mole");
        var hole = Find("Mole/Holes").transform.GetChild(1);
        var mole = hole.GetChild(0);
        var hammer = Find("Mole/Hammer").transform;
        var start = hammer.position;
        WaitUntil(() => mole.localPosition.y > -0.2f);
        Type("press Fire");
        Type("hold Vertical -1");
        Wait(0.3f);
        Type("hold Vertical 0");
        Assert.Equal(1, Find<MoleMinigame>("Mole").score);
        Assert.Equal(-0.65f, mole.localPosition.y, 0.001);
        Assert.True(hole.GetComponent<AudioSource>().isPlaying);
        Wait(15);
        Assert.Equal(start, hammer.position);
        Assert.Equal("1", Text("Cat UI/Scores/Mole"));
    }

    [Fact]
    public void AMoleCountsOnlyWhileItIsUp()
    {
        Enter("Player", "Mole");
        var mole = Find("Mole/Holes").transform.GetChild(1).GetChild(0);
        // Waiting for the mole to rise first makes the second wait catch it after it sinks back to
        // about -0.65, not while it is still down at the start, so the swing comes only once it is
        // down again.
        WaitUntil(() => mole.localPosition.y > -0.01f);
        WaitUntil(() => mole.localPosition.y < -0.649f);
        Wait(0.04f);
        Type("hold Vertical -1");
        Wait(0.3f);
        Type("hold Vertical 0");
        Assert.Equal(0, Find<MoleMinigame>("Mole").score);
    }

    [Fact]
    public void ARingOnABottleScoresAndARingOffTheBottlesVanishes()
    {
        Enter("Player", "RingToss");
        var game = Find<RingTossMinigame>("RingToss");
        Type("press Fire");
        Assert.True(game.audio.isPlaying);
        Wait(1.5f);
        Assert.Equal(1, game.score);
        // The turn before the second throw is meant to send that ring off the bottles: the score
        // must stay 1, and 11 s later no ring copy may remain.
        Type("hold Horizontal 1");
        Wait(0.5f);
        Type("hold Horizontal 0");
        Type("press Fire");
        Wait(2.5f);
        Assert.Equal(1, Count("Ring(Clone)"));
        Assert.Equal(1, game.score);
        Wait(11);
        Assert.Equal(0, Count("Ring(Clone)"));
        Assert.Equal("1", Text("Cat UI/Scores/Ring"));
    }

    [Fact]
    public void ARingThatLeavesItsBottleTakesItsPointBack()
    {
        Enter("Player", "RingToss");
        Type("press Fire");
        Wait(1.5f);
        // Lifting the ring two units moves its box clear of the bottle, and a single 0.02 s wait
        // must be enough for the point to be taken back.
        Find("RingToss/Ring(Clone)").transform.position += Vector3.up * 2;
        Wait(0.02f);
        Assert.Equal(0, Find<RingTossMinigame>("RingToss").score);
    }
}
