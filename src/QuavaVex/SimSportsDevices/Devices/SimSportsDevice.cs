using System;
using System.Drawing;
using QuavaVex.Services.DAO;
using QuavaVex.Services.SoftwareUpdate;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;
using Microsoft.Win32.SafeHandles;

namespace QuavaVex.SimSportsDevices.Devices
{
    /// <summary>
    /// Base of every connected device: owns the DAO that talks to the device's handles and raises
    /// property events for its settings.
    /// </summary>
    public abstract class SimSportsDevice : IDisposable
    {
        public readonly string USBPath;
        protected SafeFileHandleDAO safeFileHandleDAO;

        public bool initializingCurrently;
        public bool initialized;
        public UpdateState firmWareUpdateState;

        /// <summary>
        /// Last colour set on or read from the device's LED.
        /// </summary>
        public Color RGB;

        public event EventHandler<DevicePropertyEventArgs> propertyChangedEvent;

        public SimDeviceType SimDeviceType => GetDeviceIdentifier().deviceType;

        public abstract Color DefaultSolidColor { get; }

        protected SimSportsDevice(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle, uint bufferSize)
        {
            this.USBPath = USBPath;
            safeFileHandleDAO = new SafeFileHandleDAO(writeHandle, readHandle, bufferSize);
        }

        /// <summary>
        /// Reads the device's state; called from the subclass constructor.
        /// </summary>
        protected abstract void Initialize();

        public abstract string GetDeviceName();
        public abstract string GetDeviceUiName();
        public abstract string GetFirmwareString();
        public abstract SimSportsDeviceIdentifier GetDeviceIdentifier();
        public abstract void UpdateFirmware();

        public virtual SimDeviceType GetSupportedDeviceType()
        {
            return SimDeviceType;
        }

        public virtual void OnPropertyChangedEvent(DevicePropertyEventArgs e)
        {
            propertyChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Closes the DAO and with it the device's handles. Safe to call more than once.
        /// </summary>
        public void Dispose()
        {
            safeFileHandleDAO.Close();
        }
    }
}
