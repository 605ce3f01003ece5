using QuavaVex.Services.DAO;
using QuavaVex.SimSportsDevices.Devices;
using QuavaVex.Utils;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

/// <summary>
/// Nothing is sent when these methods are called; each builds an action and puts it on the DAO
/// queue to run later.
/// </summary>
public class LEDService {
    private readonly SafeFileHandleDAO DAO;
    private SimSportsDevice device;

    public LEDService(SafeFileHandleDAO dAO, SimSportsDevice device) {
        DAO = dAO;
        this.device = device;
    }


    public void SetRGB(Color color) {
        System.Action packet = () => {
            // Sends RGB to device
            DAO.SendDataWithReturn(LEDUtilPIC.CreateSetRGBDataPackage(color), 0);

            // The reply is not checked; the requested colour is what gets stored on the device.
            device.RGB = color;
        };
        DAO.queue.Enqueue(packet);
    }

    public void GetRGB() {
        System.Action packet = () => {
            // Requests RGB from device
            byte[] result = DAO.SendDataWithReturn(LEDUtilPIC.CreateGetRGBBrightnessDataPackage(), 0);
            // Same byte layout as the set reply: bytes 2 to 4 are red, green, blue.
            var color = Color.FromArgb(result[2], result[3], result[4]);
            device.RGB = color;
        };
        DAO.queue.Enqueue(packet);
    }
}
