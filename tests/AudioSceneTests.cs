using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Host")]
public class AudioSceneTests
{
    public AudioSceneTests() { Host.Reset(); }

    [Fact]
    public void ReloadScene()
    {
        SceneManager.LoadScene("Main");
        Host.Frame();
        var reload = Scene.Make<ReloadScene>("Reload");
        GameObject enemy = Scene.Object("Enemy", Vector3.zero);

        reload.Reroad();
        Assert.True(enemy);
        Host.Frame();
        Assert.False(enemy);
        Assert.True(reload == null);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }
}
