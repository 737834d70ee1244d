/*
 * Boots a fresh process and checks that three frames later scene 1 is active, with the first music
 * and a Sound instance.
 */
using UnityEngine;
using Xunit;

public class BootTest : SceneTest
{
    [Fact]
    public void FirstSceneLoadsTheLoginSceneWithTheFirstMusic()
    {
        NewProcess(true);
        Boot();
        Step(3);
        Assert.Equal(1, EngineHost.activeScene);
        Assert.Equal("music1", Music.clip.name);
        Assert.True(Sound._instance);
    }
}
