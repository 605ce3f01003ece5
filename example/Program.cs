using System;
using System.IO;
using StandIn;
using StandIn.Hid;
using StandIn.Update;

namespace Example
{
    /// <summary>
    /// The start: does the engine's part. It starts the update-server stand-in on this machine, registers the
    /// scenes (built in code, since scenes are not written), loads the loading scene and runs the stand-in player
    /// on standard input. The server's port is a setting: UPDATE_SERVER_PORT (0 or unset: any free port).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(Environment.GetEnvironmentVariable("UPDATE_SERVER_PORT") ?? "0");
            string updateServerUrl = UpdateServer.Start(Path.Combine(AppContext.BaseDirectory, "UpdateServerFiles"), port);

            HidDevices.RegisterCommands();
            Scenes.Register(updateServerUrl);
            Player.LoadScene(Scenes.Loading);
            Player.Out.WriteLine("Pedal app started (update server " + updateServerUrl + "). Type help for the commands.");
            Player.Run();

            HidDevices.UnplugAll();
            UpdateServer.Stop();
        }
    }
}
