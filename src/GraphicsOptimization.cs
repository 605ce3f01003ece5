/*
 * Drops to a low-impact mode while the application window is unfocused and restores it on focus.
 * On each focus change it sets the FPS target's graphics mode, toggles a list of objects, plays or
 * pauses the shared video and shows or hides a fade overlay. In the editor this happens only when
 * enableInEditor is set. At start it hides the fade and, after the first frame ends, releases this
 * instance's hold on the render-to-texture 3D camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class GraphicsOptimization : MonoBehaviour
{
    public bool enableInEditor = true;
    public FPSTarget fpsTargetScript;
    public GameObject[] objectsToDisable;
    public VideoPlayer videoPlayer;
    public GameObject inactiveFade;

    // Start is called before the first frame update
    void Start()
    {
        // The coroutine waits for the end of the first frame before unsubscribing.
        // DisableRTT3DCamera does nothing unless this instance ID was subscribed.
        StartCoroutine(Initial3DCameraDisableCheckThread());

        inactiveFade.SetActive(false);
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Outside the editor the focus handling always runs. Inside the editor it runs only when
        // enableInEditor is true.
        if (!Application.isEditor || enableInEditor)
        {
            if (hasFocus)
            {
                fpsTargetScript.UpdateGraphicsMode(GraphicsMode.normal);
                EnableObjects();
                VideoPlayerUtil.instance.VideoPlay();
                inactiveFade.SetActive(false);
            }
            else
            {
                fpsTargetScript.UpdateGraphicsMode(GraphicsMode.lowImpact);
                DisableObjects();
                VideoPlayerUtil.instance.VideoPause();
                inactiveFade.SetActive(true);
            }
        }
    }

    private void EnableObjects()
    {
        // The same array is switched back on here that DisableObjects switches off, so both lists
        // always match.
        foreach (GameObject obj in objectsToDisable)
        {
            obj.SetActive(true);
        }
    }

    private void DisableObjects()
    {
        foreach (GameObject obj in objectsToDisable)
        {
            obj.SetActive(false);
        }
    }

    private IEnumerator Initial3DCameraDisableCheckThread()
    {
        yield return new WaitForEndOfFrame();

        RTT3DCameraUtil.DisableRTT3DCamera(GetInstanceID());
    }
}
