// Jobs 7, 8, 9 and 15: the cat and the dog, the minigame timer and a booth's area.
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks player movement, booth play, the minigame timer and booth entrance triggers by typing
/// held or pressed inputs, letting simulated time pass, and then asserting positions, yaw, flags,
/// score texts and timer text. Each test starts in a freshly loaded fairground after the countdown.
/// </summary>
public class PlayerTests : Play
{
    /// <summary>
    /// The base constructor runs first, so every input is zeroed and the scenes are registered
    /// before the fairground loads.
    /// </summary>
    public PlayerTests() => Fairground();

    [Fact]
    public void TheCatWalksIntoABoothPlaysItWithItsCameraAndWalksAgain()
    {
        var cat = Find("Player").transform;
        var camera = Find("Player/Camera").transform;
        // From (10, 3.3, 13), three seconds forward moves z by -15 and 1.06 seconds of Horizontal
        // -1 moves x by +5.3, which is 5 units per second each way.
        foreach (var line in new[] { "hold Vertical 1", "wait 3", "hold Vertical 0", "hold Horizontal -1", "wait 1.06", "hold Horizontal 0" }) Type(line);
        Assert.Equal("(15.30, 3.30, -2.00)", cat.position.ToString());
        Assert.True(Cat.inMinigameBounds);

        Type("press Interact");
        Assert.True(Cat.isMinigameActive);
        Assert.Equal(Find("Hammer").transform.position, cat.position);
        Assert.Equal(346, cat.eulerAngles.y, 0.01);
        Assert.True(Find("P1 Timer").activeSelf);
        Wait(0.5f);
        Assert.Equal(Find("Hammer/Camera Spot").transform.position, camera.position);
        Type("press Fire 4");
        Wait(8);
        Assert.Equal("4", Text("Cat UI/Scores/Hammer"));
        // After the game ends, the camera goes back to an offset of (0, 2, 3) behind the cat,
        // turned by the cat's 346 degree yaw.
        Assert.Equal(cat.position + Quaternion.Euler(0, 346, 0) * new Vector3(0, 2, 3), camera.position);
        Assert.False(Cat.isMinigameActive);

        Type("hold Mouse X 1");
        Wait(0.1f);
        Type("hold Mouse X 0");
        // Holding Mouse X at 1 for 0.1 seconds turns the cat by 10 degrees.
        Assert.Equal(356, cat.eulerAngles.y, 0.01);
        Type("hold Vertical 1");
        Wait(0.2f);
        Type("hold Vertical 0");
        // Holding forward for 0.2 seconds walks the cat 1 unit away from the Hammer spot.
        Assert.Equal(1, Vector3Distance(cat.position, Find("Hammer").transform.position), 0.01);
    }

    [Fact]
    public void TheDogWalksTurnsAndPlaysOnItsOwnNames()
    {
        var dog = Find("Player2").transform;
        Type("hold Vertical2 -1");
        Type("hold Mouse X2 1");
        Wait(0.5f);
        Type("hold Vertical2 0");
        Type("hold Mouse X2 0");
        Assert.True(dog.position.z > 13);
        Assert.Equal(1, dog.eulerAngles.y, 0.01);
        // The cat has not moved, so the dog's input names do not drive it.
        Assert.Equal(new Vector3(10, 3.3f, 13), Find("Player").transform.position);

        Enter("Player2", "Hammer");
        Assert.True(Dog.isMinigameActive);
        Assert.True(Find("P2 Timer").activeSelf);
        // Fire presses made while the dog plays do not count, so the dog scores 6 and the cat
        // keeps 0.
        Type("press Fire 2");
        Type("press Fire2 6");
        Wait(8);
        Assert.Equal("6", Text("Dog UI/Scores/Hammer"));
        Assert.Equal("0", Text("Cat UI/Scores/Hammer"));
        Assert.Equal("Dog", Indicator("Hammer"));
        Assert.False(Dog.isMinigameActive);
    }

    [Fact]
    public void TheMinigameTimerCountsWholeSecondsRedFromFiveAndHidesAtZero()
    {
        Enter("Player", "Watergun");
        var timer = Find<TextMeshProUGUI>("P1 Timer");
        Assert.Equal("10", timer.text);
        Wait(4.8f);
        // With 5.2 seconds left, the timer reads 6, so partial seconds round up.
        Assert.Equal("6", timer.text);
        Assert.Equal(Color.white, timer.color);
        Wait(0.2f);
        Assert.Equal("5", timer.text);
        Assert.Equal(Color.red, timer.color);
        Wait(5);
        Assert.False(timer.gameObject.activeSelf);
    }

    [Fact]
    public void EnteringABoothFindsItsCameraSpotAndABoothInUseCannotBeStartedByTheOther()
    {
        var entrance = Find<EntranceColliderHandler>("Mole/Entrance");
        // Clearing the field shows that entering the area fills it again with the booth's Camera
        // Spot.
        entrance.cameraPos = null;
        Find("Player2").transform.position = Find("Mole").transform.position;
        Wait(0.02f);
        Assert.Same(Find("Mole/Camera Spot").transform, entrance.cameraPos);

        Enter("Player", "Mole");
        Assert.True(Cat.isMinigameActive);
        // The dog is still standing in the Mole area, but the cat is already using the booth.
        Type("press Interact2");
        Assert.False(Dog.isMinigameActive);
    }

    [Fact]
    public void ATriggerThatIsNoEntranceLeavesEachPlayersBoothAlone()
    {
        var entrance = Find<EntranceColliderHandler>("Basketball/Entrance");
        foreach (var player in new[] { "Player", "Player2" })
        {
            Find(player).transform.position = Find("Basketball").transform.position;
            Wait(0.02f);
            // The Hoop is a different trigger, and walking into it must not replace the entrance
            // handler.
            Find(player).transform.position = Find("Basketball/Hoop").transform.position;
            Wait(0.02f);
        }
        Assert.Same(entrance, Cat.entranceColliderHandler);
        Assert.Same(entrance, Dog.entranceColliderHandler);
    }

    /// <summary>
    /// The distance is computed in double precision and then cast to float.
    /// </summary>
    static float Vector3Distance(Vector3 a, Vector3 b) => (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
}
