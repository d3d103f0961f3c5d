/*
 * Device data as received in a command, including the DeviceID that Device does not keep.
 */
namespace PrintEngine.Model
{
    public class IF_Device
    {
        public string IPAdress { get; set; }
        public int TCPPort { get; set; }
        public string DeviceID { get; set; }
        public string PrinterNameWindows { get; set; }

        public IF_Device()
        {
                
        }
    }
}
