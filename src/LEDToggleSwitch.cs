/*
 * Each time this object is enabled, it sets an LED toggle and its canvas group to match the colour
 * of the selected pedal's LED.
 */
using QuavaVex.SimSportsDevices.Devices.Pedals;
using UnityEngine;

public class LEDToggleSwitch : MonoBehaviour
{
	public ToggleButtonHandler toggleButton;
	public CanvasGroup canvasGroup;
	
	private bool firstTime = true;
	
	private void Awake()
	{
		if (firstTime)
		{
			firstTime = false;
		}
	}

	private void OnEnable()
	{
		if (!firstTime)
		{
			firstTime = true;
			Awake();
		}
		
		// If there is no holder instance or no selected pedal, the toggle and canvas group keep
		// their previous state.
		if (PedalDeviceHolder.instance?.selectedPedal == null)
		{
			return;
		}
		var ledColor = PedalLEDController.ConvertSystemColorToUnityColor(PedalDeviceHolder.instance.selectedPedal.RGB);
		// Any colour except pure black counts as the LED being on.
		if (ledColor != UnityEngine.Color.black)
		{
			toggleButton.SetButtonState(true);
			canvasGroup.enabled = false;
			canvasGroup.blocksRaycasts = true;
		}
		else
		{
			toggleButton.SetButtonState(false);
			canvasGroup.enabled = true;
			canvasGroup.blocksRaycasts = false;
		}
	}
}
