/*
 * Maps a button state to a colour style for one UI Text and applies it through
 * ColorStyleUtil.instance. Pressed and highlighted combine a base style with an offset style.
 * Normal, selected and disabled use a plain style. The setters only change the stored styles or
 * target, and the text changes only on the next ApplyColor call.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonColorText
{
#region Public
	public ColorStyleNames colorNormal;
	public ColorStyleNames colorHighlighted;
	public ColorStyleNames colorPressed;
	public ColorStyleNames colorSelected;
	public ColorStyleNames colorDisabled;

	public ColorStyleOffsets colorHighlightedOffset;
	public ColorStyleOffsets colorPressedOffset;

	public Text text;
#endregion

#region Main
	/// <summary>
	/// Returns false and leaves the colour unchanged when there is no Text or no ColorStyleUtil
	/// instance. A state not listed in the switch also leaves the colour unchanged, but still
	/// returns true.
	/// </summary>
	public bool ApplyColor(ButtonState buttonState)
	{
		if (text == null || ColorStyleUtil.instance == null)
		{
			return false;
		}

		switch (buttonState)
		{
			case ButtonState.NORMAL:
				text.color = ColorStyleUtil.instance.GetColorFromStyle(colorNormal);
				break;
			case ButtonState.PRESSED:
				// The offset style is passed before the base style. Pressed and highlighted are
				// the only states with an offset.
				text.color = ColorStyleUtil.instance.GetOffsetColorFromStyle(colorPressedOffset, colorPressed);
				break;
			case ButtonState.DISABLED:
				text.color = ColorStyleUtil.instance.GetColorFromStyle(colorDisabled);
				break;
			case ButtonState.SELECTED:
				text.color = ColorStyleUtil.instance.GetColorFromStyle(colorSelected);
				break;
			case ButtonState.HIGHLIGHTED:
				text.color = ColorStyleUtil.instance.GetOffsetColorFromStyle(colorHighlightedOffset, colorHighlighted);
				break;
		}

		return true;
	}
#endregion

#region Setters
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

	/// <summary>
	/// Replaces the Text being recoloured. The new Text keeps its current colour until ApplyColor
	/// runs again.
	/// </summary>
	public void SetResource(Text textToSet)
	{
		text = textToSet;
	}
#endregion
}
