// Stand-ins for the Unity engine, the game's radar monitor renderer and a jiggle physics plug-in,
// which can't be had here: only what src/Plugin.cs calls.
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Behaviour
    {
        // As in Unity, a component is on until it is switched off.
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
    }
}

public class ManualCameraRenderer : MonoBehaviour
{
    public Camera headMountedCam;
    public RawImage headMountedCamUI;
    private bool enableHeadMountedCam;

    // The radar follows a player, so the game asks for the head cam.
    private void Update()
    {
        enableHeadMountedCam = true;
    }

    private void LateUpdate()
    {
        if (!enableHeadMountedCam) return;
        headMountedCam.enabled = true;
        headMountedCamUI.enabled = true;
    }
}

namespace JigglePhysics
{
    public class JiggleRigHandler : MonoBehaviour
    {
        public int rigUpdates;

        private void UpdateJiggleRigs()
        {
            rigUpdates++;
        }
    }
}
