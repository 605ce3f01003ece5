/*
 * Reveals an update button showing the online version when the shared static update state is
 * outdated. Start acts on that state at once, or, while it is unknown, starts a coroutine that
 * polls each second until it resolves. Only that polled path, outside the editor, also asks the
 * user and opens the download page on confirm.
 */
using System.Collections;
using QuavaVex.Services.SoftwareUpdate;
using MenuHandling.DialogBoxes;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class SoftwareUpdateButtonStateHandler : MonoBehaviour
{
    public Button softwareUpdateButton;
    public LocalizedString dialogTitle;
    public LocalizedString dialogText;
    
    public TextMeshProUGUI TextUpdateVersionNumber;

    private void Awake()
    {
        // Hidden by default so it appears only once the state is outdated.
        softwareUpdateButton.gameObject.SetActive(false);
    }

    private void Start()
    {
        if (SoftwareUpdateService.softwareUpdateState == UpdateState.OutDated)
        {
            softwareUpdateButton.gameObject.SetActive(true);
            SetSoftwareVersionText();
        }
        else if (SoftwareUpdateService.softwareUpdateState == UpdateState.Unknown)
        {
            StartCoroutine(CheckSoftwareUpdateState());
        }
    }

    public IEnumerator CheckSoftwareUpdateState()
    {
        // If the state never leaves unknown, this loop keeps waiting for as long as the coroutine
        // runs.
        while (SoftwareUpdateService.softwareUpdateState == UpdateState.Unknown)
        {
            yield return new WaitForSeconds(1f);
        }

        if (SoftwareUpdateService.softwareUpdateState == UpdateState.OutDated)
        {
  
            SetSoftwareVersionText();
            softwareUpdateButton.gameObject.SetActive(true);

            if(!Application.isEditor)
            {
                DialogBoxHandler.instance.SpawnUserAskDialog(dialogTitle.GetLocalizedString(), dialogText.GetLocalizedString(), () =>
                {
                    LaunchURLUtil.LaunchURL(LaunchURLUtil.websiteRacehubDownloadURL);
                });
            }
        }
    }

    private void SetSoftwareVersionText()
    {
        // An online version of 2.3 shows as "V2.3".
        TextUpdateVersionNumber.text = "V" + SoftwareUpdateService.onlineVersion;
    }
}
