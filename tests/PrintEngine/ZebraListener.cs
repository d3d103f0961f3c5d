using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests.PrintEngine
{
    /// <summary>A printer's raw port on 127.0.0.1: collects what each connection sends.</summary>
    public sealed class ZebraListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, read back through Port.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly StringBuilder _received = new StringBuilder();

        public ZebraListener()
        {
            _listener.Start();
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient tmpClient = _listener.AcceptTcpClient())
                        {
                            // ReadToEnd returns only when the sender closes the connection, so
                            // each connection adds one entry.
                            string tmpText = new StreamReader(tmpClient.GetStream(), Encoding.ASCII).ReadToEnd();
                            lock (_received) _received.AppendLine(tmpText);
                        }
                    }
                }
                catch (Exception) { } // stopped
            });
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public string Received { get { lock (_received) return _received.ToString(); } }

        public void Dispose() => _listener.Stop();
    }
}
