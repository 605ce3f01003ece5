// Stand-in for a pedal device: answers the device's 64-byte reports over real OS pipes, one thread per
// open connection, and keeps the settings it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace StandIn.Hid
{
    /// <summary>
    /// A simulated pedal with three analog pins (throttle, brake, clutch). Its state fields may be
    /// read or changed directly; requests from the host are handled under a lock.
    /// </summary>
    public class SimulatedPedal
    {
        public const int ReportSize = 64;
        public const int PinCount = 3;

        /// <summary>
        /// Model name and the USB id string it reports.
        /// </summary>
        private static readonly Dictionary<string, string> modelIds = new Dictionary<string, string>
        {
            { "invicta", "vid_2433&pid_f100&rev_0200&col02" },
            { "forte", "vid_2433&pid_f101&rev_0200&col02" },
            { "tellaza", "vid_2433&pid_f102&rev_0200&col02" }
        };

        public static IEnumerable<string> Models => modelIds.Keys;

        /// <summary>
        /// Calibration, deadzones, curve, mode and sensor position of one pin.
        /// </summary>
        public class Pin
        {
            public int CalibrationMax;
            public int CalibrationMin;
            public int DeadzoneMaxPercent;
            public int DeadzoneMinPercent;
            public bool CurveActive;
            public byte[] CurveOutputs = { 0, 20, 40, 60, 80, 100 };
            public byte[] CurveInputs = { 0, 20, 40, 60, 80, 100 };
            public int Mode = 1;
            /// <summary>
            /// Sensor reading in sensor units (0..65535).
            /// </summary>
            public int Position;

            public Pin(int calibrationMin, int calibrationMax)
            {
                CalibrationMin = calibrationMin;
                CalibrationMax = calibrationMax;
            }
        }

        public readonly string Model;
        public readonly string Path;

        /// <summary>
        /// Firmware build time as C's __DATE__ followed by __TIME__ (19 characters).
        /// </summary>
        public string Firmware = "Mar 15 202410:30:00";
        public bool ClutchConnected = true;
        public bool Bootloader;
        public bool PadData = true;
        public int Sensitivity;
        public byte Red = 255, Green = 57, Blue = 0;
        public readonly Pin[] Pins = { new Pin(1000, 3000), new Pin(500, 4000), new Pin(1000, 3000) };

        /// <summary>
        /// Pedals made so far; each gets the next instance number in its path, as the OS numbers a
        /// re-attached device.
        /// </summary>
        private static int instances;

        private readonly object sync = new object();
        private readonly List<Connection> connections = new List<Connection>();
        private bool unplugged;

        /// <summary>
        /// One opened handle pair: requests come in on fromHost, replies go out on toHost.
        /// </summary>
        private class Connection
        {
            public AnonymousPipeServerStream fromHost;
            public AnonymousPipeServerStream toHost;
            /// <summary>
            /// The host's write end of fromHost, used to wake the device thread on unplug.
            /// </summary>
            public SafeFileHandle hostWrite;
            public volatile bool closed;
        }

        public SimulatedPedal(string model)
        {
            if (!modelIds.TryGetValue(model, out string id))
                throw new ArgumentException("unknown pedal model " + model, nameof(model));
            Model = model;
            int instance = Interlocked.Increment(ref instances);
            Path = @"\\?\hid#" + id + @"#7&1a2b3c4d&0&" + instance.ToString("x4") + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
        }

        /// <summary>
        /// Sets a pin's sensor position, clamped to 0..65535.
        /// </summary>
        public void SetPosition(int pin, int value)
        {
            lock (sync)
            {
                Pins[pin].Position = Math.Clamp(value, 0, 65535);
            }
        }

        /// <summary>
        /// Opens a new connection: two anonymous pipes whose host ends are returned. False once
        /// unplugged.
        /// </summary>
        internal bool Connect(out SafeFileHandle write, out SafeFileHandle read)
        {
            lock (sync)
            {
                write = null;
                read = null;
                if (unplugged)
                    return false;

                Connection connection = new Connection
                {
                    fromHost = new AnonymousPipeServerStream(PipeDirection.In),
                    toHost = new AnonymousPipeServerStream(PipeDirection.Out)
                };
                write = TakeClientHandle(connection.fromHost);
                read = TakeClientHandle(connection.toHost);
                connection.hostWrite = write;
                connections.Add(connection);

                Thread thread = new Thread(() => Serve(connection)) { IsBackground = true, Name = "Simulated pedal " + Model };
                thread.Start();
                return true;
            }
        }

        /// <summary>
        /// Closes every connection: the host's writes then fail and its reads reach the end.
        /// </summary>
        internal void Unplug()
        {
            List<Connection> open;
            lock (sync)
            {
                unplugged = true;
                open = new List<Connection>(connections);
            }
            foreach (Connection connection in open)
            {
                connection.closed = true;
                connection.toHost.Dispose();
                Wake(connection);
            }
        }

        /// <summary>
        /// The stored state, as the `device` command prints it.
        /// </summary>
        public string Describe()
        {
            lock (sync)
            {
                StringBuilder text = new StringBuilder();
                text.AppendLine(String.Format("{0} {1}", Model, Path));
                text.AppendLine(String.Format("  firmware \"{0}\", clutch {1}, bootloader {2}, pad data {3}, sensitivity {4}, LED {5} {6} {7}",
                    Firmware, ClutchConnected ? "connected" : "not connected", OnOff(Bootloader), OnOff(PadData), Sensitivity, Red, Green, Blue));
                for (int i = 0; i < PinCount; i++)
                {
                    Pin pin = Pins[i];
                    text.AppendLine(String.Format("  pin {0}: position {1}, calibration {2}..{3}, deadzone min {4} % max {5} %, curve {6}, outputs {7}, inputs {8}, mode {9}",
                        i, pin.Position, pin.CalibrationMin, pin.CalibrationMax, pin.DeadzoneMinPercent, pin.DeadzoneMaxPercent,
                        OnOff(pin.CurveActive), String.Join(" ", pin.CurveOutputs), String.Join(" ", pin.CurveInputs), pin.Mode));
                }
                return text.ToString();
            }
        }

        private static string OnOff(bool value)
        {
            return value ? "on" : "off";
        }

        /// <summary>
        /// Hands the client end of a pipe over as a SafeFileHandle that owns it.
        /// </summary>
        private static SafeFileHandle TakeClientHandle(AnonymousPipeServerStream pipe)
        {
            SafePipeHandle client = pipe.ClientSafePipeHandle;
            SafeFileHandle handle = new SafeFileHandle(client.DangerousGetHandle(), true);
            client.SetHandleAsInvalid();
            return handle;
        }

        /// <summary>
        /// Writes an empty report into the connection's request pipe so that its thread, blocked in
        /// a read, sees it is closed. Nothing to do when the host has closed its end already.
        /// </summary>
        private static void Wake(Connection connection)
        {
            bool added = false;
            try
            {
                connection.hostWrite.DangerousAddRef(ref added);
                using (FileStream stream = new FileStream(new SafeFileHandle(connection.hostWrite.DangerousGetHandle(), false), FileAccess.Write, 1))
                {
                    stream.Write(new byte[ReportSize], 0, ReportSize);
                }
            }
            catch (ObjectDisposedException) { }
            catch (IOException) { }
            finally
            {
                if (added)
                    connection.hostWrite.DangerousRelease();
            }
        }

        private void Serve(Connection connection)
        {
            byte[] request = new byte[ReportSize];
            try
            {
                while (!connection.closed && ReadReport(connection.fromHost, request) && !connection.closed)
                {
                    byte[] reply;
                    lock (sync)
                    {
                        reply = Answer(request);
                    }
                    if (reply != null)
                    {
                        connection.toHost.Write(reply, 0, reply.Length);
                        connection.toHost.Flush();
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                connection.closed = true;
                connection.fromHost.Dispose();
                connection.toHost.Dispose();
                lock (sync)
                {
                    connections.Remove(connection);
                }
            }
        }

        /// <summary>
        /// Reads one whole report; false at the end of the pipe.
        /// </summary>
        private static bool ReadReport(Stream stream, byte[] report)
        {
            int count = 0;
            while (count < report.Length)
            {
                int read = stream.Read(report, count, report.Length - count);
                if (read == 0)
                    return false;
                count += read;
            }
            return true;
        }

        /// <summary>
        /// Handles one request; returns the reply, or null for requests that get none.
        /// </summary>
        private byte[] Answer(byte[] request)
        {
            if (request[0] != 0x02)
                return null;

            byte[] reply = new byte[ReportSize];
            reply[0] = 0x02;
            reply[1] = request[1];
            switch (request[1])
            {
                case 0x02: // firmware
                    byte[] text = Encoding.ASCII.GetBytes(Firmware);
                    Array.Copy(text, 0, reply, 2, Math.Min(text.Length, 19));
                    reply[61] = 1; // STM
                    return reply;
                case 0x42: // peripherals
                    reply[2] = (byte)(ClutchConnected ? 1 : 0);
                    return reply;
                case 0x31: // get analog option
                    return AnswerGet(request, reply) ? reply : null;
                case 0x30: // set analog option
                    Set(request);
                    return null;
                case 0x04: // bootloader
                    Bootloader = true;
                    return null;
                case 0x05: // pad data 1 = on, 2 = off
                    if (request[2] == 0x01)
                        PadData = true;
                    else if (request[2] == 0x02)
                        PadData = false;
                    return null;
                case 0x12: // set LED
                    if (request[2] != 0x05)
                        return null;
                    Red = request[3];
                    Green = request[4];
                    Blue = request[5];
                    PutRGB(reply);
                    return reply;
                case 0x13: // get LED
                    if (request[2] != 0x05)
                        return null;
                    PutRGB(reply);
                    return reply;
                default:
                    return null;
            }
        }

        private void PutRGB(byte[] reply)
        {
            reply[2] = Red;
            reply[3] = Green;
            reply[4] = Blue;
        }

        private bool AnswerGet(byte[] request, byte[] reply)
        {
            if (request[2] == 0x10)
            {
                // Inputs in mode 3 only: every kind of value for every pin.
                if (request[3] != 0x03)
                    return false;
                PutInputs(reply);
                return true;
            }
            if (request[3] >= PinCount)
                return false;

            Pin pin = Pins[request[3]];
            switch (request[2])
            {
                case 0x03:
                    Put16(reply, 2, pin.CalibrationMax);
                    return true;
                case 0x04:
                    Put16(reply, 2, pin.CalibrationMin);
                    return true;
                case 0x0B:
                    Put16(reply, 2, pin.DeadzoneMaxPercent);
                    return true;
                case 0x0C:
                    Put16(reply, 2, pin.DeadzoneMinPercent);
                    return true;
                case 0x0D:
                    Put16(reply, 2, pin.CalibrationMax);
                    Put16(reply, 4, pin.CalibrationMin);
                    Put16(reply, 6, pin.DeadzoneMaxPercent);
                    Put16(reply, 8, pin.DeadzoneMinPercent);
                    reply[10] = (byte)(pin.CurveActive ? 1 : 0);
                    return true;
                case 0x0E:
                    reply[2] = (byte)(pin.CurveActive ? 1 : 0);
                    return true;
                case 0x0F:
                    Array.Copy(pin.CurveOutputs, 0, reply, 2, 6);
                    Array.Copy(pin.CurveInputs, 0, reply, 8, 6);
                    return true;
                case 0x06:
                    reply[2] = (byte)pin.Mode;
                    return true;
                default:
                    return false;
            }
        }

        private void Set(byte[] request)
        {
            if (request[2] == 0x01)
            {
                Sensitivity = request[3];
                return;
            }
            if (request[3] >= PinCount)
                return;

            Pin pin = Pins[request[3]];
            int value = Get16(request, 4);
            switch (request[2])
            {
                case 0x03:
                    pin.CalibrationMin = value;
                    break;
                case 0x04:
                    pin.CalibrationMax = value;
                    break;
                case 0x0B:
                    pin.DeadzoneMaxPercent = ToPercent(value, pin);
                    break;
                case 0x0C:
                    pin.DeadzoneMinPercent = ToPercent(value, pin);
                    break;
                case 0x0D:
                    pin.CalibrationMax = value;
                    pin.CalibrationMin = Get16(request, 6);
                    pin.DeadzoneMaxPercent = ToPercent(Get16(request, 8), pin);
                    pin.DeadzoneMinPercent = ToPercent(Get16(request, 10), pin);
                    pin.CurveActive = request[12] != 0;
                    break;
                case 0x0E:
                    pin.CurveActive = request[4] != 0;
                    break;
                case 0x0F:
                    if (request[4] < 6)
                    {
                        pin.CurveOutputs[request[4]] = request[5];
                        pin.CurveInputs[request[4]] = request[6];
                    }
                    break;
                case 0x10:
                    Array.Copy(request, 4, pin.CurveOutputs, 0, 6);
                    Array.Copy(request, 10, pin.CurveInputs, 0, 6);
                    break;
                case 0x06:
                    pin.Mode = request[4];
                    break;
            }
        }

        /// <summary>
        /// Deadzones arrive in units of the calibrated range and are kept as percent of it.
        /// </summary>
        private static int ToPercent(int value, Pin pin)
        {
            int range = pin.CalibrationMax - pin.CalibrationMin;
            if (range <= 0)
                return 0;
            return (int)Math.Round(value * 100.0 / range, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// For each pin: raw, linearized, calibrated, deadzone and response curve values, 16-bit
        /// high byte first, from byte 2 on.
        /// </summary>
        private void PutInputs(byte[] reply)
        {
            for (int i = 0; i < PinCount; i++)
            {
                Pin pin = Pins[i];
                int calibrated = Scale(pin.Position, pin.CalibrationMin, pin.CalibrationMax);
                int deadzone = Scale(calibrated, 65535 * pin.DeadzoneMinPercent / 100, 65535 - 65535 * pin.DeadzoneMaxPercent / 100);
                int offset = 2 + i * 10;
                Put16(reply, offset, pin.Position);
                Put16(reply, offset + 2, pin.Position);
                Put16(reply, offset + 4, calibrated);
                Put16(reply, offset + 6, deadzone);
                Put16(reply, offset + 8, ApplyCurve(pin, deadzone));
            }
        }

        /// <summary>
        /// Maps value from [low, high] to 0..65535, clamped.
        /// </summary>
        private static int Scale(int value, int low, int high)
        {
            if (high <= low)
                return value >= high ? 65535 : 0;
            long scaled = (long)(value - low) * 65535 / (high - low);
            return (int)Math.Clamp(scaled, 0, 65535);
        }

        /// <summary>
        /// Piecewise linear through the six (input %, output %) points of the pin's curve.
        /// </summary>
        private static int ApplyCurve(Pin pin, int value)
        {
            double x = value * 100.0 / 65535;
            double y = pin.CurveOutputs[pin.CurveOutputs.Length - 1];
            if (x <= pin.CurveInputs[0])
            {
                y = pin.CurveOutputs[0];
            }
            else
            {
                for (int k = 0; k < pin.CurveInputs.Length - 1; k++)
                {
                    int x0 = pin.CurveInputs[k], x1 = pin.CurveInputs[k + 1];
                    if (x <= x1 && x1 > x0)
                    {
                        y = pin.CurveOutputs[k] + (pin.CurveOutputs[k + 1] - pin.CurveOutputs[k]) * (x - x0) / (x1 - x0);
                        break;
                    }
                }
            }
            return (int)Math.Clamp(Math.Round(y * 65535 / 100), 0, 65535);
        }

        private static int Get16(byte[] data, int index)
        {
            return data[index] << 8 | data[index + 1];
        }

        private static void Put16(byte[] data, int index, int value)
        {
            data[index] = (byte)(value >> 8);
            data[index + 1] = (byte)(value & 0xFF);
        }
    }
}
