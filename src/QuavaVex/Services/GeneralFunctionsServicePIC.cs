using QuavaVex.Services.DAO;

namespace QuavaVex.Services
{
    /// <summary>
    /// Device-wide commands of PIC-based devices. Pedals only construct it; none of its commands
    /// are used.
    /// </summary>
    public class GeneralFunctionsServicePIC
    {
        public GeneralFunctionsServicePIC(SafeFileHandleDAO DAO)
        {
        }
    }
}
