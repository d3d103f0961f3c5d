using System;
using System.Net.Sockets;
using System.Text;


namespace PrintEngine.Model
{
    /// <summary>
    /// Sets a Zebra (ZPL) printer up from the print parameters: ShiftX as label shift (^LS, to the
    /// right), ShiftY as label top (^LT, downwards), both at 8 dots per mm (203 dpi) and only when
    /// zero or greater; then saved (^JUS).
    /// The commands go as raw ZPL over TCP to Device.IPAdress:TCPPort; without both nothing is sent.
    /// </summary>
    public class ZebraEmulator
    {
        public ZebraEmulator()
        {

        }

        public void SetZebraParamater(PrintParameter iPrintParameter, Device iDevice)
        {
            if (string.IsNullOrEmpty(iDevice.IPAdress) || iDevice.TCPPort <= 0)
            {
                return;
            }

            string tmpZpl = "^XA";
            if (iPrintParameter.ShiftX >= 0)
            {
                tmpZpl = tmpZpl + "^LS" + (-(int)Math.Round(iPrintParameter.ShiftX * 8)).ToString();
            }
            if (iPrintParameter.ShiftY >= 0)
            {
                tmpZpl = tmpZpl + "^LT" + ((int)Math.Round(iPrintParameter.ShiftY * 8)).ToString();
            }
            tmpZpl = tmpZpl + "^JUS^XZ";

            // A printer that cannot be reached is only logged, like an unknown Windows printer in
            // BartenderHandler, so the job goes on.
            try
            {
                using (TcpClient tmpClient = new TcpClient(iDevice.IPAdress, iDevice.TCPPort))
                {
                    byte[] tmpBytes = Encoding.ASCII.GetBytes(tmpZpl);
                    tmpClient.GetStream().Write(tmpBytes, 0, tmpBytes.Length);
                }
                LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.printParameter, "Zebra Parameter gesendet(" + iDevice.ConnectionParameter + "): " + tmpZpl);
                PrintEngineRuntime.LogHandler.AddLogEntry(tmpLogEntry);
            }
            catch (Exception ex)
            {
                LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.printParameter, "Fehler: Zebra Parameter konnten nicht gesendet werden(" + iDevice.ConnectionParameter + "): " + ex.Message);
                PrintEngineRuntime.LogHandler.AddLogEntry(tmpLogEntry);
            }
        }
    }
}
