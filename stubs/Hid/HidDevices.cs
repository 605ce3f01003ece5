// Stand-in for the operating system's HID device list: the paths of the attached (simulated) pedals,
// and opening a path gives that device's write and read handles.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Win32.SafeHandles;

namespace StandIn.Hid
{
    /// <summary>
    /// The attached devices. Plugging and unplugging is done by the player's commands or by tests.
    /// </summary>
    public static class HidDevices
    {
        private static readonly object sync = new object();
        private static readonly List<SimulatedPedal> plugged = new List<SimulatedPedal>();

        /// <summary>
        /// Paths of the attached devices.
        /// </summary>
        public static string[] GetDevicePaths()
        {
            lock (sync)
            {
                return plugged.ConvertAll(pedal => pedal.Path).ToArray();
            }
        }

        /// <summary>
        /// Opens a new connection to the device at path. False (and null handles) when no such
        /// device is attached.
        /// </summary>
        public static bool Open(string path, out SafeFileHandle write, out SafeFileHandle read)
        {
            SimulatedPedal pedal;
            lock (sync)
            {
                pedal = plugged.Find(p => String.Equals(p.Path, path, StringComparison.OrdinalIgnoreCase));
            }
            if (pedal == null)
            {
                write = null;
                read = null;
                return false;
            }
            return pedal.Connect(out write, out read);
        }

        /// <summary>
        /// Attaches a pedal of the model ("invicta", "forte" or "tellaza"); the one already attached
        /// if there is one.
        /// </summary>
        public static SimulatedPedal Plug(string model)
        {
            lock (sync)
            {
                SimulatedPedal pedal = Find(model);
                if (pedal == null)
                {
                    pedal = new SimulatedPedal(model);
                    plugged.Add(pedal);
                }
                return pedal;
            }
        }

        /// <summary>
        /// Detaches the model's pedal and closes its connections; false when it was not attached.
        /// </summary>
        public static bool Unplug(string model)
        {
            SimulatedPedal pedal;
            lock (sync)
            {
                pedal = Find(model);
                if (pedal == null)
                    return false;
                plugged.Remove(pedal);
            }
            pedal.Unplug();
            return true;
        }

        /// <summary>
        /// The attached pedal of the model, else null.
        /// </summary>
        public static SimulatedPedal Find(string model)
        {
            lock (sync)
            {
                return plugged.Find(pedal => pedal.Model == model);
            }
        }

        public static void UnplugAll()
        {
            List<SimulatedPedal> pedals;
            lock (sync)
            {
                pedals = new List<SimulatedPedal>(plugged);
                plugged.Clear();
            }
            foreach (SimulatedPedal pedal in pedals)
                pedal.Unplug();
        }

        /// <summary>
        /// A copy of the plugged pedals; says so when there are none.
        /// </summary>
        private static List<SimulatedPedal> PluggedPedals()
        {
            lock (sync)
            {
                if (plugged.Count == 0)
                    Player.Out.WriteLine("no pedal plugged");
                return new List<SimulatedPedal>(plugged);
            }
        }

        /// <summary>
        /// Adds the commands plug MODEL, unplug MODEL, pedal PIN VALUE and device to the player.
        /// </summary>
        public static void RegisterCommands()
        {
            string models = String.Join("|", SimulatedPedal.Models);
            Player.RegisterCommand("plug", "plug " + models, args =>
            {
                if (!SimulatedPedal.Models.Contains(args[0]))
                    throw new FormatException();
                Plug(args[0]);
                Player.Out.WriteLine("plugged " + args[0]);
            });
            Player.RegisterCommand("unplug", "unplug " + models, args =>
            {
                Player.Out.WriteLine(Unplug(args[0]) ? "unplugged " + args[0] : args[0] + " is not plugged");
            });
            Player.RegisterCommand("pedal", "pedal PIN VALUE (PIN 0 throttle, 1 brake, 2 clutch; on every plugged pedal)", args =>
            {
                int pin = int.Parse(args[0], CultureInfo.InvariantCulture);
                int value = int.Parse(args[1], CultureInfo.InvariantCulture);
                if (pin < 0 || pin >= SimulatedPedal.PinCount)
                    throw new FormatException();
                foreach (SimulatedPedal pedal in PluggedPedals())
                    pedal.SetPosition(pin, value);
            });
            Player.RegisterCommand("device", "device", args =>
            {
                foreach (SimulatedPedal pedal in PluggedPedals())
                    Player.Out.Write(pedal.Describe());
            });
        }
    }
}
