/*
 * Test hooks for pedal profile XML. A file dialog stores the chosen path, and Update copies that
 * path into the text field every frame. The export and import buttons call the XML service.
 */
using Race_Hub_Scripts.SimSportsDevices.XML;
using Race_Hub_Scripts.SimSportsDevices.XML.Pedals;
using TMPro;
using UnityEngine;

public class PedalImportExportTestScript : MonoBehaviour
{
	public TextMeshProUGUI textField;
	public PedalLEDController pedalLedController;
	private string _pickedFilePath = "";

	private void Update()
	{
		textField.text = _pickedFilePath;
	}

	public void OnFileDialogOpenClicked()
	{
		var extensions = new[] {
			new SFB.ExtensionFilter("Profiles", "xml")
		};
		// The callback runs after the dialog closes, and only the first returned path is kept.
		SFB.StandaloneFileBrowser.OpenFilePanelAsync("Import Profile", "", extensions, false, (strings) =>
		{
			// If the dialog returns no paths, the previously picked path stays on screen.
			if (strings.Length == 0)
			{
				// no file picked
				return;
			}
			
			_pickedFilePath = strings[0];
		});
	}

	public void OnExportClicked()
	{
		var pedal = PedalDeviceHolder.instance.selectedPedal;
		// Export does nothing when no pedal is selected.
		if (pedal == null)
		{
			return;
		}
		XMLImportExportService.ExportXml(new SimSportsPedalProfileXML(pedal));
	}

	public void OnImportClicked()
	{
		XMLImportExportService.ImportXML();
	}
}
