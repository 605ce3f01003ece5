using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// A colour style and the graphics that SetColors paints with it.
/// </summary>
[Serializable]
public class ColorObject
{
    public ColorStyleNames colorStyle;
    public List<Graphic> graphics = new List<Graphic>();

    /// <summary>
    /// Does nothing while there is no ColorStyleUtil instance.
    /// </summary>
    public void SetColors()
    {
        if (ColorStyleUtil.instance == null)
        {
            return;
        }
        UnityEngine.Color color = ColorStyleUtil.instance.GetColorFromStyle(colorStyle);
        foreach (Graphic graphic in graphics)
        {
            graphic.color = color;
        }
    }
}
