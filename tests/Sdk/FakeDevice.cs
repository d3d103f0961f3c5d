using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using ElnoTra.KDC.SDK;

namespace Tests.Sdk
{
    /// <summary>
    /// The device at the far end of the line: records what the reader writes and answers through
    /// the reader's own receive path (KDCRxBuffer, then the connection's DataReceived), as the
    /// serial port does on Windows. A command is answered with its Replies text and '@'.
    /// </summary>
    sealed class FakeDevice : IKDCDeviceConnection
    {
        public readonly List<byte[]> Written = new List<byte[]>();
        public readonly Dictionary<string, string> Replies = new Dictionary<string, string>();
        public Func<byte[], byte[]> Answer;

        public event DataReceivedEventHandler DataReceived;
        public event KDCConnectionChanged ConnectionChanged;
        public bool DataProcessCompleted { get; set; }

        public FakeDevice(KDCReader reader)
        {
            Field("_portConnection").SetValue(reader, this);
            DataReceived += (DataReceivedEventHandler)Handler(reader, "ConnectionDataReceived", typeof(DataReceivedEventHandler));
            ConnectionChanged += (KDCConnectionChanged)Handler(reader, "PortConnection_ConnectionChanged", typeof(KDCConnectionChanged));
        }

        /// <summary>
        /// A reader connected through this device, which reports the model configuration given.
        /// </summary>
        public static FakeDevice Connected(KDCReader reader, string modelConfiguration)
        {
            var device = new FakeDevice(reader);
            device.Replies["M"] = "S1234567";
            device.Replies["IC"] = modelConfiguration;
            device.Replies["V"] = "1.02";
            device.Replies["GnF"] = "1";
            device.Replies["GRUQ"] = "1";
            reader.Connect("COM1");
            device.Written.Clear();
            return device;
        }

        public static FieldInfo Field(string name)
        {
            return typeof(KDCReader).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        static Delegate Handler(KDCReader reader, string name, Type type)
        {
            MethodInfo method = typeof(KDCReader).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null,
                Array.ConvertAll(type.GetMethod("Invoke").GetParameters(), p => p.ParameterType), null);
            return Delegate.CreateDelegate(type, reader, method);
        }

        public List<string> Commands
        {
            get { return Written.ConvertAll(b => Encoding.ASCII.GetString(b)); }
        }

        public void Send(params byte[] bytes)
        {
            KDCRxBuffer.AddBuffer(bytes);
            DataReceived();
        }

        public bool Write(byte[] buffer, bool isLegacyCommand)
        {
            Written.Add(buffer);
            string reply;
            Replies.TryGetValue(Encoding.ASCII.GetString(buffer), out reply);
            byte[] answer = (Answer != null) ? Answer(buffer) : Encoding.ASCII.GetBytes(reply + "@");
            if (answer != null) Send(answer);
            return true;
        }

        public bool OpenConnection(string comPort) { return true; }
        public bool IsConnected() { return true; }
        public void CloseConnection() { }
        public void SetConnectionStatus(int status) { ConnectionChanged(status); }
        public bool GetBroadcastFlag() { return false; }
        public void SetBroadcastFlag(bool value) { }
        public void Dispose() { }
    }
}
