/*
 * Models one command sent to a KDC device and the record of its reply. GetCommandBytes joins the
 * command text, an optional text parameter and optional raw bytes into the bytes that go out.
 * KDCCommandResult pairs a sent command with its status, its text and its raw reply.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElnoTra.KDC.SDK
{
    public class KDCCommand
    {
        public string Command { get; set; }
        public string Param { get; set; }
        public byte[] ByteParam { get; set; }
        public int WaitTime { get; set; }
        public KDCCommand()
        {
        }

        public KDCCommand(string command)
        {
            Command = command;
            Param = string.Empty;
            WaitTime = 0;
        }

        public KDCCommand(string command, string param)
        {
            Command = command;
            Param = param;
            WaitTime = 0;
        }

        public byte[] GetCommandBytes()
        {
            List<byte> sendBytes = new List<byte>();

            string parameterString = string.Empty;
            // A non-empty Param is closed with '#'. For example, Command "GTS" with Param "5"
            // encodes as "GTS5#", while a null or empty Param adds nothing.
            if (!string.IsNullOrEmpty(Param))
                parameterString = Param + "#";

            sendBytes.AddRange(Encoding.UTF8.GetBytes(Command + parameterString));

            // Raw bytes are appended unchanged after the UTF-8 text.
            if (ByteParam != null && ByteParam.Length > 0)
            {
                sendBytes.AddRange(ByteParam);
            }
            return sendBytes.ToArray();
        }
    }

    internal class KDCCommandResult
    {
        public KDCCommand Command { get; set; }
        public string CommandString { get; set; }
        public bool Status { get; set; }
        public string Result { get; set; }
        internal byte[] RawResult { get; set; }
        public CommandResponse Response { get; set; } = CommandResponse.NONE;

        public KDCCommandResult() {}
    }
}
