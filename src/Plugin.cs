/*
 * Registers a BepInEx plugin that lets two config switches cut rendering work. Awake binds the
 * switches, then uses Harmony to put a prefix on whichever jiggle-physics rig updater types exist
 * and a postfix on ManualCameraRenderer's Update and LateUpdate. Both patch methods read the
 * static config entries on every call, so the current setting decides each frame whether they act.
 */
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;

namespace NoJiggle
{
    [BepInPlugin(Guid, "NoJiggle", Version)]
    [BepInDependency("meow.ModelReplacementAPI", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("JigglePhysicsPlugin", BepInDependency.DependencyFlags.SoftDependency)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Also serves as the Harmony instance id in Awake.
        /// </summary>
        public const string Guid = "modauthor.nojiggle";
        public const string Version = "1.1.0";

        /// <summary>
        /// Static so the static patch methods can read it; assigned in Awake before any patch is
        /// applied.
        /// </summary>
        internal static ConfigEntry<bool> DisableJiggle;
        internal static ConfigEntry<bool> DisableRadarHeadCam;

        // ManualCameraRenderer's head-mounted cam flag (the radar "head cam").
        private static readonly AccessTools.FieldRef<ManualCameraRenderer, bool> EnableHeadCam =
            AccessTools.FieldRefAccess<ManualCameraRenderer, bool>("enableHeadMountedCam");

        private void Awake()
        {
            DisableJiggle = Config.Bind("General", "DisableJigglePhysics", true,
                "Turn off jiggle physics (dynamic bones) on all player models to save FPS.");
            DisableRadarHeadCam = Config.Bind("General", "DisableRadarHeadCam", false,
                "Turn off the head camera view that the ship's radar monitor shows for the player it follows, to save FPS.");

            var harmony = new Harmony(Guid);

            // Jiggle: skip the jiggle rig update, for whichever jiggle plugin is installed.
            var skip = new HarmonyMethod(typeof(Plugin).GetMethod(nameof(SkipJiggleUpdate),
                BindingFlags.Static | BindingFlags.NonPublic));
            int patched = 0;
            // Both type names are tried independently, so patched ends between 0 and 2 depending
            // on which jiggle plugin assemblies are loaded.
            foreach (var typeName in new[] { "JigglePhysics.JiggleRigHandler", "JigglePhysicsPlugin.JiggleRigHandler" })
            {
                var t = AccessTools.TypeByName(typeName);
                // A missing type or a missing method both lead to the skip branch below rather
                // than a patch.
                var update = t == null ? null : AccessTools.Method(t, "UpdateJiggleRigs");
                if (update == null)
                {
                    Logger.LogInfo(typeName + " not installed, skipped.");
                    continue;
                }
                // As a prefix, the bool this method returns decides whether the original
                // UpdateJiggleRigs runs on that call.
                harmony.Patch(update, prefix: skip);
                patched++;
                Logger.LogInfo("Patched " + typeName + ".UpdateJiggleRigs");
            }

            // Radar head cam: stop ManualCameraRenderer from switching on the wearer's head-mounted camera.
            var headCam = new HarmonyMethod(typeof(Plugin).GetMethod(nameof(HeadCamOff),
                BindingFlags.Static | BindingFlags.NonPublic));
            // A postfix on both Update and LateUpdate means the head cam is forced off after each
            // of the game's own passes in a frame.
            harmony.Patch(AccessTools.Method(typeof(ManualCameraRenderer), "Update"), postfix: headCam);
            harmony.Patch(AccessTools.Method(typeof(ManualCameraRenderer), "LateUpdate"), postfix: headCam);

            Logger.LogInfo("NoJiggle " + Version + " loaded: " + patched + " jiggle system(s) patched" +
                ", jiggle off = " + DisableJiggle.Value + ", radar head cam off = " + DisableRadarHeadCam.Value);
        }

        // Returning false skips the original UpdateJiggleRigs.
        private static bool SkipJiggleUpdate()
        {
            // With DisableJiggle true this returns false and the rig update is skipped; with it
            // false, the update runs unchanged.
            return !DisableJiggle.Value;
        }

        // Keep ManualCameraRenderer away from the wearer's head cam while the setting is on.
        private static void HeadCamOff(ManualCameraRenderer __instance)
        {
            // The patches stay installed, so turning the setting off simply makes this a no-op.
            if (!DisableRadarHeadCam.Value) return;

            EnableHeadCam(__instance) = false;
            Camera cam = __instance.headMountedCam;
            // Writes only when the component is currently enabled; a null camera or UI is left
            // alone.
            if (cam != null && cam.enabled) cam.enabled = false;
            RawImage ui = __instance.headMountedCamUI;
            if (ui != null && ui.enabled) ui.enabled = false;
        }
    }
}
