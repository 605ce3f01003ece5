using System;
using QuavaVex.Services.Analog;
using QuavaVex.Services.DAO;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.Utils;

namespace Assets.Race_Hub_Scripts.Services.Analog
{
    /// <summary>
    /// Analog service of a pedal: the shared pin commands plus the pedal's peripheral state.
    /// </summary>
    public class PedalAnalogService : AnalogService
    {
        private readonly SimSportsPedal pedal;

        public PedalAnalogService(SafeFileHandleDAO DAO, AnalogSettings deviceAnalogSettings, SimSportsPedal pedal) : base(DAO, deviceAnalogSettings, pedal.ProcessorType)
        {
            this.pedal = pedal;
        }

        /// <summary>
        /// Queues a read of the attached peripherals; the pedal's ClutchConnected takes byte 2 of a
        /// valid reply.
        /// </summary>
        public void GetPeripheralConnectionState()
        {
            Action getPeripheralConnectionState = () =>
            {
                byte[] returnData = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetPeripheralConnectionStateDataPackage(), 0);
                if (returnData[0] == 0x02 && returnData[1] == 0x42)
                {
                    pedal.ClutchConnected = Convert.ToBoolean(returnData[2]);
                }
            };
            DAO.queue.Enqueue(getPeripheralConnectionState);
        }
    }
}
