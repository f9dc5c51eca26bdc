using System;
using System.IO;
using System.Reflection;
using HarmonyLib;
using JigglePhysics;
using NoJiggle;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PluginTests : IDisposable
{
    // Loads the plug-in once, as the host does, with the radar head cam off in its config file
    // and DisableJigglePhysics left at its default.
    static PluginTests()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Directory.CreateDirectory("BepInEx/config");
        File.WriteAllText("BepInEx/config/" + Plugin.Guid + ".cfg", "[General]\nDisableRadarHeadCam = true\n");
        Call(new Plugin(), "Awake");
    }

    // Restores the settings that a test changes.
    public void Dispose()
    {
        Plugin.DisableJiggle.Value = true;
        Plugin.DisableRadarHeadCam.Value = true;
    }

    // By name, as Unity does: a direct call could be inlined past the Harmony patch.
    private static void Call(object target, string method) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);

    [Fact]
    public void JiggleOffSkipsRigUpdatesUntilTurnedOff()
    {
        var handler = new JiggleRigHandler();
        Call(handler, "UpdateJiggleRigs");
        Assert.Equal(0, handler.rigUpdates);
        Plugin.DisableJiggle.Value = false;
        Call(handler, "UpdateJiggleRigs");
        Assert.Equal(1, handler.rigUpdates);
    }

    [Fact]
    public void RadarHeadCamOffSwitchesHeadCamOffUntilTurnedOff()
    {
        var renderer = new ManualCameraRenderer { headMountedCam = new Camera(), headMountedCamUI = new RawImage() };
        Call(renderer, "Update");
        Call(renderer, "LateUpdate");
        Assert.False(Traverse.Create(renderer).Field<bool>("enableHeadMountedCam").Value);
        Assert.False(renderer.headMountedCam.enabled || renderer.headMountedCamUI.enabled);
        Plugin.DisableRadarHeadCam.Value = false;
        Call(renderer, "Update");
        Call(renderer, "LateUpdate");
        Assert.True(renderer.headMountedCam.enabled && renderer.headMountedCamUI.enabled);
    }
}
