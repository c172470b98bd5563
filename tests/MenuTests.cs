// Jobs 1, 3 (the menu canvas) and 16: the menu and the effects that run in it.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from a freshly loaded menu scene 0.
    /// </summary>
    public MenuTests() => SceneManager.LoadScene(0);

    [Fact]
    public void HowToRebindAndBackTogglePanelsAndPlayLoadsTheFairground()
    {
        Type("click HowTo");
        Assert.True(Find("Canvas/How To Panel").activeSelf);
        Type("click Back");
        Assert.False(Find("Canvas/How To Panel").activeSelf);
        Type("click Rebind");
        Assert.True(Find("Canvas/Controls Panel").activeSelf);
        Type("click Back");
        Assert.False(Find("Canvas/Controls Panel").activeSelf);
        // Play must swap the whole menu for the fairground: the Game Handler appears and the menu
        // Canvas no longer exists.
        Type("click Play");
        Assert.True(Exists("Game Handler"));
        Assert.False(Exists("Canvas"));
    }

    [Fact]
    public void TheMenuCanvasFadesInOverASecond()
    {
        Wait(0.02f);
        var canvas = Find<CanvasGroup>("Canvas");
        // Alpha is expected to equal the seconds since loading: 0.02, then 0.52, then 1 at 1.02 s,
        // where it stops.
        Assert.Equal(0.02f, canvas.alpha, 3);
        Wait(0.5f);
        Assert.Equal(0.52f, canvas.alpha, 2);
        Wait(0.5f);
        Assert.Equal(1f, canvas.alpha);
    }

    [Fact]
    public void TheEffectsSpinOrbitMoveStopAndFreeze()
    {
        Wait(0.02f);
        var camera = Find("Main Camera").transform;
        var sparks = Find("Sparks").transform;
        var firework = Find("Firework");
        float sparksFacing = sparks.eulerAngles.y;
        // With 1.02 s gone since loading, each expected angle or distance below is a rate times
        // 1.02, e.g. 30 * 1.02 = 30.6 degrees of camera turn.
        Wait(1);

        Assert.Equal(DepthTextureMode.Depth, Camera.main.depthTextureMode);
        Assert.Equal(30 * 1.02f, TurnAbout(new Vector3(0, 2, -10), camera.position), 0.01);
        Assert.Equal(new Vector3(0, 0, 0), sparks.eulerAngles - new Vector3(0, sparksFacing, 0));
        Assert.NotEqual(Vector3.zero, sparks.position);
        var star = Find("Star").transform.eulerAngles;
        Assert.Equal(180 * 1.02f, star.y, 0.01);
        Assert.Equal(90 * 1.02f, star.z, 0.01);
        Assert.Equal(30 * 1.02f, Find("Firework").transform.position.z, 0.01);
        var glow = Find<ParticleSystem>("Glow");
        Assert.True(glow.isPaused);
        Assert.Equal(0.5f, glow.time);

        // At 2.38 s the firework is still playing, at 2.58 s it has stopped with its
        // CFX_Demo_Translate disabled, and by 3.08 s it is removed.
        Wait(1.36f);
        Assert.True(firework.GetComponent<ParticleSystem>().isPlaying);
        Wait(0.2f);
        Assert.False(firework.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(firework.GetComponent<CFX_Demo_Translate>().enabled);
        Wait(0.5f);
        Assert.False(Exists("Firework"));
    }

    // The angle, about the vertical, from one horizontal direction to another.
    static float TurnAbout(Vector3 from, Vector3 to) =>
        (float)((System.Math.Atan2(to.x, to.z) - System.Math.Atan2(from.x, from.z)) * 180 / System.Math.PI + 360) % 360;
}
