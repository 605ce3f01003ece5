using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using QuavaVex.SimSportsDevices.Devices;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using Microsoft.Win32.SafeHandles;
using StandIn.Hid;
using UnityEngine;

namespace QuavaVex.SimSportsDevices.Manager
{
    /// <summary>
    /// Finds supported devices in the HID list and keeps the static lists of initializing and
    /// connected devices. While enabled, each frame it opens new devices, drops the ones that are
    /// gone, and raises DeviceChangedEvent for the changes on the main thread.
    /// </summary>
    public class GlobalDeviceManager : MonoBehaviour
    {
        public static event EventHandler<DeviceChangedEventArgs> DeviceChangedEvent;

        private static readonly object devicesLock = new object();
        private static readonly List<SimSportsDevice> initializingDevices = new List<SimSportsDevice>();
        private static readonly List<SimSportsDevice> connectedDevices = new List<SimSportsDevice>();
        private static readonly ConcurrentQueue<(SimSportsDevice, DeviceChangedEventArgs)> pendingEvents = new ConcurrentQueue<(SimSportsDevice, DeviceChangedEventArgs)>();

        /// <summary>
        /// Supported device ids and the class built for them. Subclasses come before their base
        /// classes so the more specific class wins.
        /// </summary>
        private static readonly (string[] ids, Func<string, SafeFileHandle, SafeFileHandle, SimSportsDevice> create)[] deviceClasses =
        {
            (SimSportsPedalTellazaInvicta.DeviceIds, (path, write, read) => new SimSportsPedalTellazaInvicta(path, write, read)),
            (SimSportsPedalForte.DeviceIds, (path, write, read) => new SimSportsPedalForte(path, write, read)),
            (SimSportsPedalInvicta.DeviceIds, (path, write, read) => new SimSportsPedalInvicta(path, write, read))
        };

        private void Update()
        {
            ScanDevices();
            while (pendingEvents.TryDequeue(out (SimSportsDevice device, DeviceChangedEventArgs args) pending))
            {
                DeviceChangedEvent?.Invoke(pending.device, pending.args);
            }
        }

        private void OnDestroy()
        {
            lock (devicesLock)
            {
                foreach (SimSportsDevice device in initializingDevices)
                    device.Dispose();
                foreach (SimSportsDevice device in connectedDevices)
                    device.Dispose();
                initializingDevices.Clear();
                connectedDevices.Clear();
            }
            pendingEvents.Clear();
        }

        /// <summary>
        /// Connected devices of the given type.
        /// </summary>
        public static List<SimSportsDevice> GetAllDevicesOfType(SimDeviceType type)
        {
            lock (devicesLock)
            {
                return connectedDevices.FindAll(device => device.SimDeviceType == type);
            }
        }

        /// <summary>
        /// Connected devices of the given class.
        /// </summary>
        public static List<T> GetAllDevicesOfType<T>() where T : SimSportsDevice
        {
            lock (devicesLock)
            {
                return connectedDevices.OfType<T>().ToList();
            }
        }

        /// <summary>
        /// Called by a device when it has finished initializing. The Added event is raised on the
        /// main thread in the next Update. A device that is already connected (initialized again)
        /// stays as it is; one in neither list (gone while initializing) throws.
        /// </summary>
        public static void MoveFromInitializingToConnected(SimSportsDevice device)
        {
            lock (devicesLock)
            {
                if (connectedDevices.Contains(device))
                    return;
                if (!initializingDevices.Remove(device))
                    throw new InvalidOperationException(device.GetDeviceName() + " is not initializing");
                connectedDevices.Add(device);
                // Queued under the lock so that a Removed event for the device can't come before it.
                pendingEvents.Enqueue((device, new DeviceChangedEventArgs(DeviceChangedEventType.Added, device.SimDeviceType)));
            }
        }

        private static void ScanDevices()
        {
            List<string> paths = new List<string>(HidDevices.GetDevicePaths());
            lock (devicesLock)
            {
                RemoveGone(initializingDevices, paths, false);
                RemoveGone(connectedDevices, paths, true);

                foreach (string path in paths)
                {
                    if (initializingDevices.Exists(device => device.USBPath == path) || connectedDevices.Exists(device => device.USBPath == path))
                        continue;
                    // Built under the lock: the device starts initializing on another thread and
                    // must be in the list before it can move itself to connected.
                    SimSportsDevice newDevice = CreateDevice(path);
                    if (newDevice != null)
                        initializingDevices.Add(newDevice);
                }
            }
        }

        private static void RemoveGone(List<SimSportsDevice> devices, List<string> paths, bool raiseRemoved)
        {
            for (int i = devices.Count - 1; i >= 0; i--)
            {
                SimSportsDevice device = devices[i];
                if (paths.Contains(device.USBPath))
                    continue;
                devices.RemoveAt(i);
                device.Dispose();
                if (raiseRemoved)
                    pendingEvents.Enqueue((device, new DeviceChangedEventArgs(DeviceChangedEventType.Removed, device.SimDeviceType)));
            }
        }

        /// <summary>
        /// Opens the path and builds the class whose id it contains; null for an unsupported path
        /// or one that can't be opened.
        /// </summary>
        private static SimSportsDevice CreateDevice(string path)
        {
            foreach (var deviceClass in deviceClasses)
            {
                if (!Array.Exists(deviceClass.ids, id => path.IndexOf(id, StringComparison.OrdinalIgnoreCase) >= 0))
                    continue;
                if (!HidDevices.Open(path, out SafeFileHandle write, out SafeFileHandle read))
                    return null;
                return deviceClass.create(path, write, read);
            }
            return null;
        }
    }
}
