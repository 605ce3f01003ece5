using UnityEngine;

public class ToolTipHolder : MonoBehaviour
{
    public static ToolTipHolder instance;

    public GameObject tooltip;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hides the tooltip; does nothing when there is no holder or tooltip.
    /// </summary>
    public static void HideTooltip()
    {
        if (instance != null && instance.tooltip != null)
        {
            instance.tooltip.SetActive(false);
        }
    }
}
