/*
 * Starts the print engine and keeps the console process running. Main registers a console control
 * handler, sets up a 30-second timer, calls PrintEngineRuntime.Startup with the command-line
 * arguments and then sleeps in an endless loop. Handler stops the BarTender engine when the
 * console is interrupted, closed, logged off or shut down.
 */
using BartenderEngine.Model;
using PrintEngine.Model;
using System;
using System.Threading;
using System.Timers;


namespace PrintEngine
{
    class Program
    {
        [System.Runtime.InteropServices.DllImport("Kernel32")]
        private static extern bool SetConsoleCtrlHandler(SetConsoleCtrlEventHandler handler, bool add);

        private delegate bool SetConsoleCtrlEventHandler(CtrlType sig);

        private static SetConsoleCtrlEventHandler ctrlHandler;

        /// <summary>
        /// Values are the Windows console control codes that the system passes to the handler.
        /// </summary>
        enum CtrlType
        {
            CTRL_C_EVENT = 0,
            CTRL_BREAK_EVENT = 1,
            CTRL_CLOSE_EVENT = 2,
            CTRL_LOGOFF_EVENT = 5,
            CTRL_SHUTDOWN_EVENT = 6
        }

        static void  Main(string[] args)
        {
            // The delegate is kept in a static field so that it stays alive while native code
            // holds it.
            ctrlHandler = new SetConsoleCtrlEventHandler(Handler);
            SetConsoleCtrlHandler(ctrlHandler, true);

            // The timer starts once Enabled is set and calls DoKeepAlive every 30 000 ms on a
            // thread-pool thread.
            System.Timers.Timer tmpTimer = new System.Timers.Timer();
            tmpTimer.Enabled = true;
            tmpTimer.Interval = 30000;
            tmpTimer.AutoReset = true;
            tmpTimer.Elapsed += DoKeepAlive;

            PrintEngine.Model.PrintEngineRuntime.Startup(args);


            // Main must not return, since the process ends when Main ends.
            while (true)
            {
                Thread.Sleep(10000);
            }
        }

        static void DoKeepAlive(object sender, ElapsedEventArgs e)
        {

        }

        /// <summary>
        /// Returning false passes the signal on to the next handler, by default the one that ends
        /// the process, after the engine has been stopped.
        /// </summary>
        private static bool Handler(CtrlType signal)
        {
            switch (signal)
            {
                case CtrlType.CTRL_BREAK_EVENT:
                case CtrlType.CTRL_C_EVENT:
                case CtrlType.CTRL_LOGOFF_EVENT:
                case CtrlType.CTRL_SHUTDOWN_EVENT:
                    switch (PrintEngine.Model.PrintEngineRuntime.SoftwareEnum)
                    {
                        case SoftwareEnum.Bartender:
                            PrintEngine.Model.PrintEngineRuntime.CurrentBartenderEngine.Stop();
                            break;
                        case SoftwareEnum.Nicelabel:
                            break;
                        case SoftwareEnum.unspecific:
                            break;
                        default:
                            break;
                    }
                    return false;

                case CtrlType.CTRL_CLOSE_EVENT:
                    Console.WriteLine("Closing");
                    switch (PrintEngine.Model.PrintEngineRuntime.SoftwareEnum)
                    {
                        case SoftwareEnum.Bartender:
                            PrintEngine.Model.PrintEngineRuntime.CurrentBartenderEngine.Stop();
                            break;
                        case SoftwareEnum.Nicelabel:
                            break;
                        case SoftwareEnum.unspecific:
                            break;
                        default:
                            break;
                    }
                    // On close the process exits here with code 0 right after the engine is
                    // stopped.
                    System.Environment.Exit(0);
                    return false;

                default:
                    return false;
            }
        }
    }
}
