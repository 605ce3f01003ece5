/*
 * Shows and hides a fixed set of GameObjects, either through public methods or through conditions
 * that LateUpdate checks each frame: a left mouse click, or whether a player build is a
 * development build.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class GenericToggleGameobjects : MonoBehaviour
{
    public bool disableOnClick;
    public bool disableIfDevBuild;
    public bool disableIfNotDevBuild;
    public bool disableOnStart;
    public GameObject[] objects;

    
    // LateUpdate is called once per frame
    void LateUpdate()
    {
        if(disableOnClick && Mouse.current.leftButton.wasPressedThisFrame)
        {
            SetObjectState(false);
        }
        // Both build checks skip the editor and run every frame, so objects reactivated elsewhere
        // are switched off again.
        if(disableIfDevBuild && Debug.isDebugBuild && !Application.isEditor)
        {
            SetObjectState(false);
        }

        if(disableIfNotDevBuild && !Debug.isDebugBuild && !Application.isEditor)
        {
            SetObjectState(false);
        }
    }

    private void Start()
    {
        if(disableOnStart)
        {
            StateUpdate(false);
        }
    }

    public void ToggleObjectState()
    {
        // Each object flips its own activeSelf, so a mixed set stays mixed, just inverted.
        foreach (GameObject item in objects)
        {
            item.SetActive(!item.activeSelf);
        }
    }
    public void SetObjectState(bool state)
    {
        StateUpdate(state);
    }
    /// <summary>
    /// Passing true deactivates the objects.
    /// </summary>
    public void SetObjectStateInverse(bool state)
    {
        StateUpdate(!state);
    }
    private void StateUpdate(bool state = true)
    {
        foreach (GameObject item in objects)
        {
            item.SetActive(state);
        }
    }
}
