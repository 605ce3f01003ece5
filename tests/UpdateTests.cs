/*
 * Tests the update service against a server started through World: firmware download and
 * bootloader entry for a plugged pedal, the app-version check with its button and dialog, and
 * failure against a port with nothing listening. FirmwareFile is where the service saves the STM
 * pedal firmware, so tests delete it first to prove a fresh download.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UpdateTests
    {
        private static readonly string FirmwareFile = SoftwareUpdateService.GetInstallFolderPath() + "Firmware Update Tools/STM/pedal.bin";

        [Fact]
        public void FirmwareUpdateDownloadsAndPutsPedalInBootloader()
        {
            DeleteFirmwareFile();
            World.Start();
            World.StartService(World.ShippedServer());
            SimSportsPedal pedal = World.Plug("invicta");

            // Clicking through the pedal panel starts the update, which should save the server's
            // firmware byte for byte and put the pedal into its bootloader.
            World.Type("click Pedal Button", "click Update Firmware");

            World.Until(() => World.Device("invicta").Bootloader);
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "UpdateServerFiles/firmware/stm/pedal.bin")), File.ReadAllBytes(FirmwareFile));
            World.Until(() => World.Screen().Contains("Attempting update of " + pedal.GetDeviceName()));
            // Waiting for the app-version check to settle keeps it from running into the next
            // test.
            World.Until(() => SoftwareUpdateService.softwareUpdateState != UpdateState.Unknown);
        }

        [Fact]
        public void OutdatedAppShowsVersionButtonAndDialogWhoseYesOpensDownloadPage()
        {
            World.Start();
            // The update button stays hidden until the version check reports the app as out of
            // date.
            Assert.Null(World.Find("Update Button"));
            World.StartService(World.ShippedServer());

            World.Until(() => World.Find("User Ask(Clone)") != null);
            Assert.Equal(UpdateState.OutDated, SoftwareUpdateService.softwareUpdateState);
            Assert.NotNull(World.Find("Update Button"));
            // The button shows the server's version, V1.1.0, and no URL is opened until Yes is
            // clicked, which opens the server's download page exactly once.
            Assert.Equal("V1.1.0", World.Get<TextMeshProUGUI>("Update Version").text);
            Assert.Empty(Player.OpenedUrls);

            World.Type("click Yes");
            Assert.Equal(new[] { World.ShippedServer() + "download.html" }, Player.OpenedUrls);
            Assert.Equal(LaunchURLUtil.websiteRacehubDownloadURL, Player.OpenedUrls[0]);
        }

        [Fact]
        public void SameAppVersionHidesTheUpdateButtonAndDialog()
        {
            World.Start();
            // Matching the server's version makes the check report UpToDate; sixty more frames
            // give any button or dialog time to appear.
            Application.version = "1.1.0";
            World.StartService(World.ShippedServer());
            World.Until(() => SoftwareUpdateService.softwareUpdateState != UpdateState.Unknown);
            Player.Frames(60);
            Assert.Equal(UpdateState.UpToDate, SoftwareUpdateService.softwareUpdateState);
            Assert.Null(World.Find("Update Button"));
            Assert.Null(World.Find("User Ask(Clone)"));
        }

        [Fact]
        public void UnreachableServerLeavesFirmwareStateUnknownAndDownloadFails()
        {
            DeleteFirmwareFile();
            World.Start();
            World.StartService(ClosedPortUrl());
            SimSportsPedal pedal = World.Plug("invicta");
            // With no server the pedal's firmware state stays Unknown, the download reports false
            // and no file is written.
            Assert.Equal(UpdateState.Unknown, pedal.firmWareUpdateState);

            Assert.False(SoftwareUpdateService.DownloadLatestFirmwareSTM(pedal.GetDeviceIdentifier().deviceType));
            Assert.False(File.Exists(FirmwareFile));
        }

        private static string ClosedPortUrl()
        {
            // Port 0 makes the system pick a free port, and stopping the listener releases it, so
            // the returned address has nothing listening on it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        private static void DeleteFirmwareFile()
        {
            if (File.Exists(FirmwareFile))
            {
                File.Delete(FirmwareFile);
            }
        }
    }
}
