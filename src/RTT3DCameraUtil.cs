/*
 * Reference-counts the users of a render-to-texture 3D camera and its effects object. Callers
 * subscribe with their instance ID, both objects stay active while any subscriber remains, and
 * they turn off when the last one leaves. Render1Frame briefly activates both when nobody is
 * subscribed, waits two end-of-frame points, then turns them off again unless someone subscribed
 * in the meantime. The component is a singleton. Start copies the camera references into static
 * fields that the static methods read, so those methods depend on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RTT3DCameraUtil : MonoBehaviour
{
    //Just like a subscribe, so you say : hey i need the 3d camera rendering, please let me subscribe to the thing until i dont need it anymore
    private static List<int> subscribers = new List<int>();

    public GameObject RTT3DCamera;
    public GameObject RTT3DCameraEffects;

    /// <summary>
    /// Static copies let the static subscribe, unsubscribe and render methods reach the scene
    /// objects without an instance.
    /// </summary>
    private static GameObject RTT3DCameraStatic;
    private static GameObject RTT3DCameraEffectsStatic;

    public GameObject[] RTT3DLayers;

    private static RTT3DCameraUtil _instance;
    /// <summary>
    /// The throttle state for Render1Frame, shared by every caller.
    /// </summary>
    private static bool _alreadyRenderingAFrame;
    private static float _timeRenderCorotineStarted;

    public static RTT3DCameraUtil instance
    {
        get
        {
            return _instance;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        RTT3DCameraStatic = RTT3DCamera;
        RTT3DCameraEffectsStatic = RTT3DCameraEffects;

        EnableRTTRenderLayers();
    }

    private void Awake()
    {
        SingletonInstanceCheck();
    }

    private void SingletonInstanceCheck()
    {
        // A second copy destroys its own GameObject, so the first instance stays registered.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    public static void EnableRTT3DCamera(int subscriberInstanceID)
    {
        // A duplicate ID is ignored, so a subscriber counts once however often it subscribes.
        if (!subscribers.Contains(subscriberInstanceID))
        {
            if (!RTT3DCameraStatic.activeSelf)
            {
                RTT3DCameraStatic.SetActive(true);
            }
            if (!RTT3DCameraEffectsStatic.activeSelf)
            {
                RTT3DCameraEffectsStatic.SetActive(true);
            }

            subscribers.Add(subscriberInstanceID);
        }
    }

    public static void DisableRTT3DCamera(int subscriberInstanceID)
    {
        // Unknown IDs are ignored. Each ID is removed once.
        if (subscribers.Contains(subscriberInstanceID))
        {
            subscribers.Remove(subscriberInstanceID);
            subscribers.TrimExcess();

            // The objects turn off only when the last subscriber has left.
            if (RTT3DCameraStatic.activeSelf && subscribers.Count == 0)
            {
                RTT3DCameraStatic.SetActive(false);
            }
            if (RTT3DCameraEffectsStatic.activeSelf && subscribers.Count == 0)
            {
                RTT3DCameraEffectsStatic.SetActive(false);
            }
        }
    }

    public static IEnumerator Render1Frame()
    {
        //So we dont call the corotine over and over too quickly
        if (!_alreadyRenderingAFrame || Time.time - _timeRenderCorotineStarted > 0.1f)
        {
            // A request is accepted if no render is running or the last one started more than 0.1
            // s ago. Example: a second call 0.05 s after the first exits at once.
            _alreadyRenderingAFrame = true;
            _timeRenderCorotineStarted = Time.time;
        }
        else
        {
            yield break;
        }

        if (subscribers.Count == 0)
        {
            RTT3DCameraStatic.SetActive(true);
            RTT3DCameraEffectsStatic.SetActive(true);

            // Waiting through two end-of-frame points keeps the camera active across at least one
            // rendered frame.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // Checked again so that a subscriber that joined during the wait keeps the camera on.
            if (subscribers.Count == 0)
            {
                RTT3DCameraStatic.SetActive(false);
                RTT3DCameraEffectsStatic.SetActive(false);
            }
        }

        _alreadyRenderingAFrame = false;
    }

    public void HandleRender1Frame()
    {
        // Runs the static coroutine on this instance, because a coroutine needs a MonoBehaviour to
        // host it.
        StartCoroutine(Render1Frame());
    }

    public void EnableRTTRenderLayers()
    {
        // Every listed layer is switched on once at Start. Nothing here switches them off again.
        foreach (GameObject layer in RTT3DLayers)
        {
            layer.SetActive(true);
        }
    }
}
