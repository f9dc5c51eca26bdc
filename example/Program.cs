// Does the hosts' part: BepInEx creates the plug-in, Unity calls its Awake and runs three frames.
using System;
using System.Reflection;
using JigglePhysics;
using NoJiggle;
using UnityEngine;
using UnityEngine.UI;

Call(new Plugin(), "Awake");
var renderer = new ManualCameraRenderer { headMountedCam = new Camera(), headMountedCamUI = new RawImage() };
var handler = new JiggleRigHandler();
for (int frame = 1; frame <= 3; frame++)
{
    Call(handler, "UpdateJiggleRigs");
    Call(renderer, "Update");
    Call(renderer, "LateUpdate");
    Console.WriteLine("Frame " + frame + ": " + handler.rigUpdates + " jiggle rig updates, head cam on: " +
        renderer.headMountedCam.enabled + ", head cam UI on: " + renderer.headMountedCamUI.enabled);
}

// By name, as Unity does: a direct call could be inlined past the Harmony patch.
static void Call(object target, string method) =>
    target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
