using System;
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.UI;

namespace MenuHandling.DialogBoxes
{
    /// <summary>
    /// Spawns dialogs from inactive template objects holding a DialogBoxBehavior. Notifications may
    /// be queued from any thread; Update shows them on the main thread.
    /// </summary>
    public class DialogBoxHandler : MonoBehaviour
    {
        public static DialogBoxHandler instance;

        public static ConcurrentQueue<(string, float)> notificationQueue = new ConcurrentQueue<(string, float)>();

        public GameObject notificationPrefab;
        public GameObject userAskPrefab;
        public Transform dialogParent;

        private void Awake()
        {
            instance = this;
        }

        private void Update()
        {
            while (notificationQueue.TryDequeue(out (string, float) notification))
            {
                SpawnNotificationDialog(notification.Item1, notification.Item2);
            }
        }

        /// <summary>
        /// Safe from any thread. A time of 0 keeps the notification template's own time.
        /// </summary>
        public static void AddToNotificationQueue(string text, float time = 0)
        {
            notificationQueue.Enqueue((text, time));
        }

        public void SpawnNotificationDialog(string text, float time)
        {
            DialogBoxBehavior dialog = SpawnDialog(notificationPrefab);
            dialog.SetDialogText(text);
            dialog.GetComponentInChildren<Button>()?.onClick.AddListener(dialog.OnDestroyButtonClick);
            if (time != 0)
            {
                dialog.SetDialogTime(time);
            }
        }

        /// <summary>
        /// Yes runs onYes and then closes the dialog; No only closes it.
        /// </summary>
        public void SpawnUserAskDialog(string title, string text, Action onYes)
        {
            DialogBoxBehavior dialog = SpawnDialog(userAskPrefab);
            dialog.SetTitleText(title);
            dialog.SetDialogText(text);
            dialog.GetUserAskButtonYes().onClick.AddListener(() =>
            {
                onYes?.Invoke();
                dialog.CloseDialog();
            });
            dialog.GetUserAskButtonNo().onClick.AddListener(dialog.CloseDialog);
        }

        private DialogBoxBehavior SpawnDialog(GameObject template)
        {
            GameObject dialogObject = Instantiate(template, dialogParent);
            dialogObject.SetActive(true);
            return dialogObject.GetComponent<DialogBoxBehavior>();
        }
    }
}
