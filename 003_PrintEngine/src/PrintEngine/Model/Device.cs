/*
 * Connection data copied from IF_Device without its DeviceID; ConnectionParameter joins IP and
 * port into one display string, and the copying constructor throws on a null IF_Device.
 */
namespace PrintEngine.Model
{
    public class Device
    {
        public Device()
        {
                
        }
        public Device(IF_Device iIF_Device)
        {
            this.IPAdress = iIF_Device.IPAdress;
            this.TCPPort = iIF_Device.TCPPort;
            this.PrinterNameWindows = iIF_Device.PrinterNameWindows;
        }

        public string IPAdress { get; set; }
        public int TCPPort { get; set; }
        public string PrinterNameWindows { get; set; }

        public string ConnectionParameter
        {
            get
            {
                return "IP:" + this.IPAdress + " TCP-Port:" + this.TCPPort.ToString();
            }
        }
    }
}
