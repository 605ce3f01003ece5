/*
 * Holds a style name for each of five button states, for one Image or one TextMeshProUGUI, and
 * turns the name for a given state into a color through the shared ColorStyleUtil.instance when
 * ApplyColor is called. The pressed and highlighted states also pass a ColorStyleOffsets value
 * along with their style name, while the other three use the plain style color. The two classes
 * carry the same logic and differ only in the component they tint. The setters change the stored
 * names and target only, so ApplyColor must be called again for a change to show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[Serializable]
public class ButtonColorImage
{
    public ColorStyleNames colorNormal;
    public ColorStyleNames colorHighlighted;
    public ColorStyleNames colorPressed;
    public ColorStyleNames colorSelected;
    public ColorStyleNames colorDisabled;

    /// <summary>
    /// Offsets are used only by the highlighted and pressed states and have no setter method; they
    /// are changed only through these public fields.
    /// </summary>
    public ColorStyleOffsets colorHighlightedOffset;
    public ColorStyleOffsets colorPressedOffset;

    public Image image;

    public bool ApplyColor(ButtonState buttonState)
    {
        // When the target or the style singleton is missing, this returns false without touching
        // any color, so a false result means nothing was applied.
        if (image == null || ColorStyleUtil.instance == null)
        {
            return false;
        }

        // A ButtonState value outside these five cases leaves the color unchanged but still
        // returns true.
        switch (buttonState)
        {
            case ButtonState.NORMAL:
                image.color = ColorStyleUtil.instance.GetColorFromStyle(colorNormal);
                break;
            case ButtonState.PRESSED:
                image.color = ColorStyleUtil.instance.GetOffsetColorFromStyle(colorPressedOffset, colorPressed);
                break;
            case ButtonState.DISABLED:
                image.color = ColorStyleUtil.instance.GetColorFromStyle(colorDisabled);
                break;
            case ButtonState.SELECTED:
                image.color = ColorStyleUtil.instance.GetColorFromStyle(colorSelected);
                break;
            case ButtonState.HIGHLIGHTED:
                image.color = ColorStyleUtil.instance.GetOffsetColorFromStyle(colorHighlightedOffset, colorHighlighted);
                break;
        }


        return true;
    }

    /// Setter methods for the scripts with this style
    public void SetColorStyleNameNormal(ColorStyleNames colorStyleName)
    {
        this.colorNormal = colorStyleName;
    }
    public void SetColorStyleNameHighlighted(ColorStyleNames colorStyleName)
    {
        this.colorHighlighted = colorStyleName;
    }
    public void SetColorStyleNamePressed(ColorStyleNames colorStyleName)
    {
        this.colorPressed = colorStyleName;
    }
    public void SetColorStyleNameSelected(ColorStyleNames colorStyleName)
    {
        this.colorSelected = colorStyleName;
    }
    public void SetColorStyleNameDisabled(ColorStyleNames colorStyleName)
    {
        this.colorDisabled = colorStyleName;
    }
    public void SetResource(Image imageToSet)
    {
        // This only swaps the target; the new image keeps its current color until the next
        // ApplyColor.
        this.image = imageToSet;
    }
}

[Serializable]
public class ButtonColorTextMesh
{
    public ColorStyleNames colorNormal;
    public ColorStyleNames colorHighlighted;
    public ColorStyleNames colorPressed;
    public ColorStyleNames colorSelected;
    public ColorStyleNames colorDisabled;

    public ColorStyleOffsets colorHighlightedOffset;
    public ColorStyleOffsets colorPressedOffset;

    public TextMeshProUGUI textMesh;

    public bool ApplyColor(ButtonState buttonState)
    {
        // Same guard as the Image variant: a missing text component or style singleton returns
        // false with no change.
        if (textMesh == null || ColorStyleUtil.instance == null)
        {
            return false;
        }

        switch (buttonState)
        {
            case ButtonState.NORMAL:
                textMesh.color = ColorStyleUtil.instance.GetColorFromStyle(colorNormal);
                break;
            case ButtonState.PRESSED:
                textMesh.color = ColorStyleUtil.instance.GetOffsetColorFromStyle(colorPressedOffset, colorPressed);
                break;
            case ButtonState.DISABLED:
                textMesh.color = ColorStyleUtil.instance.GetColorFromStyle(colorDisabled);
                break;
            case ButtonState.SELECTED:
                textMesh.color = ColorStyleUtil.instance.GetColorFromStyle(colorSelected);
                break;
            case ButtonState.HIGHLIGHTED:
                textMesh.color = ColorStyleUtil.instance.GetOffsetColorFromStyle(colorHighlightedOffset, colorHighlighted);
                break;
        }

        return true;
    }

    /// Setter methods for the scripts with this style
    public void SetColorStyleNameNormal(ColorStyleNames colorStyleName)
    {
        this.colorNormal = colorStyleName;
    }
    public void SetColorStyleNameHighlighted(ColorStyleNames colorStyleName)
    {
        this.colorHighlighted = colorStyleName;
    }
    public void SetColorStyleNamePressed(ColorStyleNames colorStyleName)
    {
        this.colorPressed = colorStyleName;
    }
    public void SetColorStyleNameSelected(ColorStyleNames colorStyleName)
    {
        this.colorSelected = colorStyleName;
    }
    public void SetColorStyleNameDisabled(ColorStyleNames colorStyleName)
    {
        this.colorDisabled = colorStyleName;
    }
    public void SetResource(TextMeshProUGUI textToSet)
    {
        // This only swaps the target; the new text keeps its current color until the next
        // ApplyColor.
        this.textMesh = textToSet;
    }
}
