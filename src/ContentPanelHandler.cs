/*
 * Maps content panel types to groups of GameObjects and shows at most one group at a time.
 * PanelActivate hides every group and marks the left-panel button for the requested type as the
 * only selected one. It then shows that type's objects and pauses the shared video.
 * PanelDeactivateAll hides everything, resumes the video and resets currentPanel to -1.
 * currentPanel is the state the two methods share, and it makes repeating an activation for the
 * panel already shown do nothing.
 */
using UnityEngine;

[System.Serializable]
public class ContentPanelActivatableObjectArray
{
    public PanelMenuHandler panelMenuHandler;
    public bool disableMenuHandler;
    public ContentPanelType panelType;
    public GameObject[] ObjectsToActivate;
}

public class ContentPanelHandler : MonoBehaviour
{
    public ContentPanelActivatableObjectArray[] activateableObjects;
    public LeftPanelHandler leftPanelHandler;
    /// <summary>
    /// -1 means no panel is shown. Awake and PanelDeactivateAll both reset it to this value.
    /// </summary>
    private int currentPanel = -1;

    public int CurrentPanel { get { return currentPanel; } }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void Awake()
    {
        PanelDeactivateAll();
    }

    private ContentPanelActivatableObjectArray FindPanelObjectArray(int panelType)
    {
        // A linear search comparing the enum's integer value. The first match wins, so a later
        // entry with a duplicate panel type is never returned. The method returns null when
        // nothing matches.
        foreach (ContentPanelActivatableObjectArray arrayObject in activateableObjects)
        {
            UnityEngine.Debug.Log("Checking paneltype : " + arrayObject.panelType.ToString() + " " + ((int)arrayObject.panelType).ToString());

            if ((int)arrayObject.panelType == panelType)
            {
                return arrayObject;
            }
        }

        return null;
    }

    private void EnablePanelObjects(ContentPanelActivatableObjectArray panelObjects, int panelType)
    {
        foreach (GameObject gameObject in panelObjects.ObjectsToActivate)
        {
            // Only objects that were inactive are switched on. Each such activation also passes
            // index 0 to the panel's menu handler, unless disableMenuHandler is set.
            if (!gameObject.activeSelf)
            {
                Debug.Log("Activating gameobject: " + gameObject.name);
                gameObject.SetActive(true);

                if (!panelObjects.disableMenuHandler)
                {
                    panelObjects.panelMenuHandler.SetPanelMenuButtonActive(0);
                }
            }
        }
    }

    public void PanelActivate(int panelType)
    {
        UnityEngine.Debug.Log("Panel activate: " + panelType.ToString());

        if (currentPanel != panelType)
        { 
            // PanelDeactivateAll resumes the video, so the VideoPause below must come after it.
            // The net result of an activation is a paused video.
            PanelDeactivateAll();

            leftPanelHandler.ButtonStateToggleSingleButtonWithPanelType((ContentPanelType)panelType);
            EnablePanelObjects(FindPanelObjectArray(panelType), panelType);

            VideoPlayerUtil.instance.VideoPause();

            // Recorded last, so the guard above skips later calls with the same type until a
            // deactivation resets it to -1.
            currentPanel = panelType;
        }
    }

    public void PanelDeactivateAll()
    {
        foreach (ContentPanelActivatableObjectArray arrayObject in activateableObjects)
        {
            foreach (GameObject gameObject in arrayObject.ObjectsToActivate)
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        // Skipped when no VideoPlayerUtil instance is set.
        if (VideoPlayerUtil.instance != null)
            VideoPlayerUtil.instance.VideoPlay();

        currentPanel = -1;
    }
}
