/*
 * Drives a scene-reload component and two components that push UI slider values into CriAtom
 * category volumes, reading the volumes back through CriAtom.GetCategoryVolume.
 */
using CriWare;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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
        // Assert.True on a UnityEngine.Object uses its bool conversion, which turns false once the
        // object is destroyed; the reload takes effect only after the next frame, removing both
        // the enemy and the component itself.
        Assert.True(enemy);
        Host.Frame();
        Assert.False(enemy);
        Assert.True(reload == null);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CriCategoriVolumeChange()
    {
        // The slider's initial 0.5 reaches the "MUSIC" category with no frame run, and the later
        // change to 0.2 applies at once.
        var change = Scene.Make<CriCategoriVolumeChange>("Music", c => c.gameObject.AddComponent<Slider>().value = 0.5f);
        Assert.Equal(0.5f, CriAtom.GetCategoryVolume("MUSIC"));

        change.GetComponent<Slider>().value = 0.2f;
        Assert.Equal(0.2f, CriAtom.GetCategoryVolume("MUSIC"));
        Assert.Equal(0.2f, change.CategoriVolume);
    }

    [Fact]
    public void AudioPlayTest()
    {
        var player = Scene.Make<AudioPlayTest>("Audio", a =>
        {
            a.categoryName = "BGM";
            GameObject child = new GameObject("Slider");
            child.AddComponent<Slider>().value = 0.3f;
            child.transform.SetParent(a.transform);
        });
        // SetVolume is called only after a frame has run, and it takes 0.3 from the slider on the
        // child object.
        Host.Frame();

        player.SetVolume();
        Assert.Equal(0.3f, CriAtom.GetCategoryVolume("BGM"));
    }
}
