using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Example;
using MenuHandling.DialogBoxes;
using QuavaVex.Services;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using StandIn;
using StandIn.Hid;
using StandIn.Update;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the app as the example does (its scenes, the stand-in player, the simulated pedals and the update
    /// server on this machine) and drives it through the player's typed commands.
    /// </summary>
    public static class World
    {
        private static string shippedServerUrl;

        public static StringWriter Output = new StringWriter();
        public static StringWriter Log = new StringWriter();

        /// <summary>A fresh engine with the scene loaded; the update server serves the shipped files.</summary>
        public static void Start(string scene = Scenes.Main)
        {
            HidDevices.RegisterCommands();
            HidDevices.UnplugAll();
            // Its Awake gives the static checks the shipped server, whichever test ran before;
            // the reset drops it before its Start, so no app version check runs.
            StartService(ShippedServer());
            Player.Reset();
            Player.Paced = false;
            Output = new StringWriter();
            Log = new StringWriter();
            Player.Out = TextWriter.Synchronized(Output);
            Player.LogOut = TextWriter.Synchronized(Log);
            Player.In = new StringReader("");
            DialogBoxHandler.notificationQueue = new ConcurrentQueue<(string, float)>();
            ErrorInformer.errors = new ConcurrentQueue<string>();
            SoftwareUpdateService.softwareUpdateState = UpdateState.Unknown;
            Scenes.Register(ShippedServer());
            Player.LoadScene(scene);
            Player.Frame();
        }

        public static string ShippedServer()
        {
            return shippedServerUrl ??= UpdateServer.Start(Path.Combine(AppContext.BaseDirectory, "UpdateServerFiles"), 0);
        }

        /// <summary>The update service as the loading scene holds it, added to the running scene.</summary>
        public static void StartService(string url)
        {
            GameObject service = new GameObject("Update Service");
            service.SetActive(false);
            service.AddComponent<SoftwareUpdateService>().serverBaseUrl = url;
            service.SetActive(true);
        }

        /// <summary>Runs frames until the condition holds (device threads work in real time).</summary>
        public static void Until(Func<bool> condition, double seconds = 10)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting");
                Player.Frame();
                Thread.Sleep(2);
            }
        }

        /// <summary>Types the commands, one a line, and returns what the player printed.</summary>
        public static string Type(params string[] lines)
        {
            int start = Output.ToString().Length;
            foreach (string line in lines)
            {
                Player.Execute(line);
            }
            return Output.ToString().Substring(start);
        }

        /// <summary>Plugs a simulated pedal and waits until the app has it connected and selected.</summary>
        public static SimSportsPedal Plug(string model)
        {
            Type("plug " + model);
            Until(() => PedalDeviceHolder.instance.selectedPedal != null && PedalDeviceHolder.instance.selectedPedal.initialized);
            return PedalDeviceHolder.instance.selectedPedal;
        }

        /// <summary>Waits until the pedal's queued commands have all run.</summary>
        public static void Settle(SimSportsPedal pedal)
        {
            Until(() => pedal.analogService.DAO.IsQueueEmptyAndTasksDone());
            Player.Frame();
        }

        public static SimulatedPedal Device(string model)
        {
            return HidDevices.Find(model);
        }

        public static GameObject Find(string name)
        {
            return Player.Find(name);
        }

        public static T Get<T>(string name) where T : Component
        {
            return Player.Find(name).GetComponent<T>();
        }

        public static string Screen()
        {
            return Player.ScreenText();
        }
    }
}
