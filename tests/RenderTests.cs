/*
 * Checks the VolFx post-processing passes and the components that drive Volume settings. The pass
 * tests build a profile, render a camera through VolFxProc and inspect the recorded CommandBuffer:
 * the blit pass order, material values, global textures and log lines. MakeVolume and Settings put
 * the values into a fresh shared profile, and the asserts read the blended result back through
 * proc.stack. The later tests step Host frames and check how the looper, tracker, blink and
 * bomb-animation components change volume weights, VFX properties, materials and scales over time.
 */
using System.Linq;
using Nordarex.GLAMOR.VolFx;
using StandIn;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.VFX;
using Xunit;

[Collection("Host")]
public class RenderTests
{
    public RenderTests() { Host.Reset(); }

    // A scene Volume whose shared profile is returned empty, for the test to Add settings to.
    private static Volume MakeVolume(out VolumeProfile profile)
    {
        VolumeProfile shared = ScriptableObject.CreateInstance<VolumeProfile>();
        profile = shared;
        return Scene.Make<Volume>("Volume", v => v.sharedProfile = shared);
    }

    /// <summary>
    /// Passing true sets every parameter as overridden, so the values the test assigns are the ones
    /// the stack blends in.
    /// </summary>
    private static T Settings<T>() where T : VolumeComponent
    {
        MakeVolume(out VolumeProfile profile);
        return profile.Add<T>(true);
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main looks for. With default rotation the camera at z -10
    /// faces +Z.
    /// </summary>
    private static Camera MainCamera() => Scene.Make<Camera>("Camera", c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -10); });

    /// <summary>
    /// Lists the pass index of each blit in order, so a whole sequence can be compared in one
    /// assert.
    /// </summary>
    private static int[] Passes(CommandBuffer cmd) => cmd.blits.Select(b => b.pass).ToArray();

    [Fact]
    public void GrayscalePass()
    {
        GrayscaleVol settings = Settings<GrayscaleVol>();
        // A weight of 0.5 must reach the material as _Weight. Once the settings are inactive,
        // nothing is blitted and the earlier material keeps its value.
        settings.m_Weight.value = 0.5f;
        VolFxProc proc = new VolFxProc(ScriptableObject.CreateInstance<GrayscalePass>());
        CommandBuffer cmd = proc.Render(MainCamera(), 1920, 1080);
        BlitCall blit = Assert.Single(cmd.blits);
        Assert.Equal(0.5f, blit.material.GetFloat("_Weight"));

        settings.active = false;
        Assert.Empty(proc.Render(MainCamera(), 1920, 1080).blits);
        Assert.Equal(0.5f, blit.material.GetFloat("_Weight"));
    }

    [Fact]
    public void PencilVolFxPass()
    {
        PencilVolFxVol settings = Settings<PencilVolFxVol>();
        settings.m_Intencity.value = 0.8f;
        settings.gradThreshold.value = 0.2f;
        // The pass name shows up in the BeginSample log line.
        PencilVolFxPass pass = ScriptableObject.CreateInstance<PencilVolFxPass>();
        pass.name = "Pencil";
        VolFxProc proc = new VolFxProc(pass);
        CommandBuffer cmd = proc.Render(MainCamera(), 1920, 1080);
        BlitCall blit = Assert.Single(cmd.blits);
        // Pencil is a single blit with shader pass 12. m_Intencity feeds _Blend, gradThreshold
        // feeds _GradThreshold, and the camera colour target is bound as _MainTexA.
        Assert.Equal(12, blit.pass);
        Assert.Equal("PencilVolFx", blit.material.shader.name);
        Assert.Equal(0.8f, blit.material.GetFloat("_Blend"));
        Assert.Equal(0.2f, blit.material.GetFloat("_GradThreshold"));
        Assert.Equal("_CameraColorAttachmentA", cmd.globalTextures["_MainTexA"].name);
        Assert.Equal("BeginSample Pencil", cmd.log[0]);
        // Cleanup releases every target, the two bloom targets included.
        Assert.Equal("ReleaseTemporaryRT bloomRT2", cmd.log.Last());

        // At zero intensity the pass is skipped entirely, so nothing is logged, not even the
        // sample markers.
        settings.m_Intencity.value = 0f;
        Assert.Empty(proc.Render(MainCamera(), 1920, 1080).log);
    }

    [Fact]
    public void ScreenSpaceSunShaftsPass()
    {
        ScreenSpaceSunShaftsVol settings = Settings<ScreenSpaceSunShaftsVol>();
        settings.m_Intencity.value = 1f;
        settings.sunTransform.value = new Vector3(0, 5, 100);
        settings.sunColor.value = new Color(1f, 0.5f, 0.25f, 1f);
        settings.sunShaftIntensity.value = 2f;
        VolFxProc proc = new VolFxProc(ScriptableObject.CreateInstance<ScreenSpaceSunShaftsPass>());
        CommandBuffer cmd = proc.Render(MainCamera(), 1920, 1080);
        // Copy in, skybox mask (pass 3), 2 iterations of 2 radial blurs, composite (pass 0).
        Assert.Equal(new[] { -1, 3, 1, 1, 1, 1, 0 }, Passes(cmd));
        Material mat = cmd.blits.Last().material;
        Assert.Equal("SunShaftsSRP_FORWARD_URP_RG", mat.shader.name);
        // _SunColor is sunColor times sunShaftIntensity: (1, 0.5, 0.25, 1) × 2 = (2, 1, 0.5, 2).
        Assert.Equal(new Vector4(2f, 1f, 0.5f, 2f), mat.GetVector("_SunColor"));
        // 2.5 × 24 / 768 = 0.078125.
        Assert.Equal(2.5f * 24f / 768f, mat.GetVector("_BlurRadius4").x, 5);
        // The shafts buffer is half size: 1920×1080 becomes 960×540, with bilinear filtering.
        Assert.Contains("GetTemporaryRT tmpBuffer 960x540 Bilinear", cmd.log);
        Assert.Equal("lrDepthBuffer", cmd.globalTextures["_ColorBuffer"].name);
        // Cleanup releases the 7 down and 6 up mips.
        Assert.Equal(13, cmd.log.Count(l => l.StartsWith("ReleaseTemporaryRT EyeAdapt_")));
        // A second render reuses the same material instance.
        Assert.Same(mat, proc.Render(MainCamera(), 1920, 1080).blits.Last().material);
        // Another camera, facing away from the sun, gets no sun colour whatever the main camera sees.
        Camera back = Scene.Make<Camera>("Back", c => c.transform.rotation = Quaternion.Euler(0, 180, 0));
        Assert.Equal(Vector4.zero, proc.Render(back, 1920, 1080).blits.Last().material.GetVector("_SunColor"));

        settings.m_Intencity.value = 0f;
        Assert.Empty(proc.Render(MainCamera(), 1920, 1080).log);
    }

    [Fact]
    public void ScreenSpaceSunShaftsPassDepthNoiseAndClamp()
    {
        ScreenSpaceSunShaftsVol settings = Settings<ScreenSpaceSunShaftsVol>();
        settings.m_Intencity.value = 1f;
        settings.sunTransform.value = new Vector3(0, 0, -100);
        settings.useDepthTexture.value = true;
        // 9 iterations are clamped to 4 on the stack, which gives 4 × 2 = 8 blur blits of pass 1.
        // The mask is pass 2 and the composite pass 4.
        settings.radialBlurIterations.value = 9;
        settings.blendChoice.value = 1;
        settings.useNoise.value = true;
        settings.noiseCloudSpeed.value = new Vector4(2, 0, 0, 0);
        VolFxProc proc = new VolFxProc(ScriptableObject.CreateInstance<ScreenSpaceSunShaftsPass>());
        Camera camera = MainCamera();
        CommandBuffer cmd = proc.Render(camera, 1920, 1080);
        Assert.Equal(new[] { -1, 2 }.Concat(Enumerable.Repeat(1, 8)).Append(4), Passes(cmd));
        Assert.Equal(4, proc.stack.GetComponent<ScreenSpaceSunShaftsVol>().radialBlurIterations.value);
        // Rendering must also switch the camera's depth texture mode to Depth.
        Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
        Material mat = cmd.blits.Last().material;
        // With these settings the material uses the _FBM shader and carries cloudSpeed from
        // noiseCloudSpeed.
        Assert.Equal("SunShaftsSRP_FORWARD_URP_RG_FBM", mat.shader.name);
        Assert.Equal(new Vector4(2, 0, 0, 0), mat.GetVector("cloudSpeed"));
        // The sun is behind the camera.
        Assert.Equal(Vector4.zero, mat.GetVector("_SunColor"));
        Assert.Same(mat, proc.Render(camera, 1920, 1080).blits.Last().material);
    }

    [Fact]
    public void connectSuntoSunShaftsVOL_FX()
    {
        Volume volume = MakeVolume(out VolumeProfile profile);
        ScreenSpaceSunShaftsVol shared = profile.Add<ScreenSpaceSunShaftsVol>(true);
        GameObject sun = Scene.Object("Sun", new Vector3(1, 2, 3));
        Scene.Make<connectSuntoSunShaftsVOL_FX>("Link", c =>
        {
            c.sun = sun.transform;
            c._postProcessVolume = volume;
            c.controlNoiseVelocity = true;
            c.cloudNoiseVelocity = new Vector4(2, 0, 0, 0);
        });

        // In play mode the component writes to volume.profile, which Unity instantiates as a copy
        // of the shared profile, so the shared asset keeps Vector3.zero.
        Host.Frame();
        volume.profile.TryGet(out ScreenSpaceSunShaftsVol live);
        Assert.Equal(new Vector3(1, 2, 3), live.sunTransform.value);
        Assert.Equal(new Vector4(2, 0, 0, 0), live.noiseCloudSpeed.value);
        Assert.Equal(Vector3.zero, shared.sunTransform.value);

        // Outside play mode the component writes into the shared profile instead.
        Application.isPlaying = false;
        sun.transform.position = new Vector3(4, 5, 6);
        Host.Frame();
        Assert.Equal(new Vector3(4, 5, 6), shared.sunTransform.value);
    }

    [Fact]
    public void VolumeWeightLooper()
    {
        Volume volume = MakeVolume(out _);
        volume.weight = 1f;
        Scene.Make<VolumeWeightLooper>("Looper", l => l.volume = volume);
        // The weight is set to 0 as soon as the looper is created.
        Assert.Equal(0f, volume.weight);
        // From 0 the weight rises and falls linearly, giving 0.5, 1, 0.5 and 0 at half-second
        // steps, so one cycle lasts 2 s.
        foreach (float weight in new[] { 0.5f, 1f, 0.5f, 0f })
        {
            Host.Run(0.5f);
            Assert.Equal(weight, volume.weight, 3);
        }
    }

    [Fact]
    public void VisualDistortionLooper()
    {
        Volume volume = MakeVolume(out VolumeProfile profile);
        profile.Add<LensDistortion>();
        profile.Add<ColorAdjustments>();
        VisualDistortionLooper looper = Scene.Make<VisualDistortionLooper>("Looper", l => l.volume = volume);
        volume.profile.TryGet(out LensDistortion lens);
        volume.profile.TryGet(out ColorAdjustments color);

        // Lens intensity reads 0.5 at 0.5 s and 0 at 1 s, while hueShift climbs 50 per second,
        // from 25 to 50.
        Host.Run(0.5f);
        Assert.Equal(0.5f, lens.intensity.value, 4);
        Assert.Equal(25f, color.hueShift.value, 3);
        Host.Run(0.5f);
        Assert.Equal(0f, lens.intensity.value, 4);
        Assert.Equal(50f, color.hueShift.value, 3);

        // Disabling the looper resets both values to 0 and holds them there. Re-enabling it
        // restarts the hue from 0, so it reads 25 again 0.5 s later.
        looper.enabled = false;
        Host.Run(0.5f);
        Assert.Equal(0f, lens.intensity.value, 4);
        Assert.Equal(0f, color.hueShift.value, 3);

        looper.enabled = true;
        Host.Run(0.5f);
        Assert.Equal(25f, color.hueShift.value, 3);
    }

    [Fact]
    public void VFXTagTransformUpdater()
    {
        GameObject player = Scene.Object("Player", Vector3.zero, "Player");
        VisualEffect vfx = null;
        Scene.Make<VFXTagTransformUpdater>("Fx", u => u.vfx = vfx = u.gameObject.AddComponent<VisualEffect>());
        Host.Frame(0.016f);

        player.transform.position = new Vector3(10, 0, 0);
        // One 0.016 s frame moves Pos1 a fraction 10 × 0.016 = 0.16 of the gap toward x 10, giving
        // 1.6.
        Host.Frame(0.016f);
        Assert.Equal(new Vector3(1.6f, 0, 0), vfx.GetVector3("Pos1"));

        // Updates stop once a step is under 0.001, a little short of the target.
        Host.Run(5f, 0.016f);
        // Each step moves 0.16 of the remaining gap, so the steps fall under 0.001 once the gap is
        // below 0.00625, that is once x passes 9.99375.
        Assert.InRange(vfx.GetVector3("Pos1").x, 9.993f, 9.9949f);
    }

    [Fact]
    public void BlinkAndRainbow()
    {
        Material shared = new Material(Resources.Load<Shader>("PencilVolFx"));
        Color baseColor = new Color(1f, 0.5f, 0f, 1f);
        shared.SetColor("_EmissionColor", baseColor);
        MeshRenderer renderer = null;
        // The renderer starts on the shared material, and the asserts below require a different
        // material on it afterwards.
        BlinkAndRainbow blink = Scene.Make<BlinkAndRainbow>("Gem", b => (renderer = b.gameObject.AddComponent<MeshRenderer>()).sharedMaterial = shared);

        Host.Run(1.26f); // the last Update saw Time.time 1.24
        // The emission factor is PingPong(1.24 × 0.4, 1) = 0.496, converted to gamma before it
        // scales the base colour.
        Color expected = baseColor * Mathf.LinearToGammaSpace(Mathf.PingPong(1.24f * 0.4f, 1f));
        Assert.Equal(expected, renderer.sharedMaterial.GetColor("_EmissionColor"));
        Assert.NotSame(shared, renderer.sharedMaterial);

        // On the next frame, at time 1.26, the emission becomes a fully saturated hue with H =
        // PingPong(1.26 × 0.1, 1) = 0.126.
        blink.ToggleRainbow();
        Host.Frame();
        Assert.Equal(Color.HSVToRGB(Mathf.PingPong(1.26f * 0.1f, 1f), 1f, 1f), renderer.sharedMaterial.GetColor("_EmissionColor"));
    }

    [Fact]
    public void BombAnimation()
    {
        Material blink = new Material(Resources.Load<Shader>("PencilVolFx")) { name = "Blink" };
        MeshRenderer body = null;
        int explosions = 0;
        BombAnimation bomb = Scene.Make<BombAnimation>("Bomb", b =>
        {
            (body = b.gameObject.AddComponent<MeshRenderer>()).sharedMaterial = new Material(blink) { name = "Body" };
            b.meshRenderers = new[] { body };
            b.blinkMaterial = blink;
            b.explosionEvent.AddListener(() => explosions++);
        });
        // This second bomb adds 10 per explosion, so the counter tells the two bombs apart.
        BombAnimation other = Scene.Make<BombAnimation>("Other", b => b.explosionEvent.AddListener(() => explosions += 10));
        Host.Frame();
        Material own = body.sharedMaterial; // Start gave the renderer its own instance, "Body (Instance)"

        // StartAnimation puts the blink material on the renderer at once, and by about 0.1 s later
        // the renderer's own instance is back.
        bomb.StartAnimation();
        Host.Frame();
        other.StartAnimation(); // 0.02 s behind, still running when the first bomb resets
        Assert.Same(blink, body.sharedMaterial);
        Host.Run(0.1f);
        Assert.Same(own, body.sharedMaterial);
        Host.Run(0.38f); // 0.5 s in
        // The scale pulses from 0.8 at 0.5 s to 1.2 at 1 s.
        Assert.Equal(0.8f, bomb.transform.localScale.x, 3);
        Host.Run(0.5f);
        Assert.Equal(1.2f, bomb.transform.localScale.x, 3);

        // At 3.48 s nothing has exploded yet.
        Host.Run(2.48f);
        Assert.Equal(0, explosions);
        Host.Frame(); // 3.5 s in: explosion, then back to the start
        Assert.Equal(1, explosions);
        Assert.Equal(Vector3.one, bomb.transform.localScale);
        Assert.Same(own, body.sharedMaterial);
        // The other bomb, started one frame later, fires on the next frame and brings the total to
        // 1 + 10 = 11.
        Host.Frame();
        Assert.Equal(11, explosions);
    }
}
