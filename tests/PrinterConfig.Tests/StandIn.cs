/*
 * Starts the PrinterStandIn program under mono on a unique serial-port path, with its own
 * temporary directory for the paper file, and connects a Printer to it. The constructor waits for
 * the port to appear before Connect is used. Dispose closes the port, then kills the process and
 * removes the port file and directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using ALNENORManager;

namespace PrinterConfig.Tests
{
    //Starts the stand-in printer (stubs/PrinterStandIn) as a process on a port of its own
    class StandIn : IDisposable
    {
        /// <summary>
        /// Shared by all instances. Interlocked.Increment keeps instances created concurrently from
        /// getting the same port, so the first gets /dev/ttyUSB101 and the next /dev/ttyUSB102.
        /// </summary>
        static int ports = 0;
        public readonly string Port, Dir, Paper;
        Process process;
        SerialPort serial;

        public StandIn(string model, string card = null)
        {
            Port = "/dev/ttyUSB" + (100 + Interlocked.Increment(ref ports));
            Dir = Path.Combine(Path.GetTempPath(), "printerconfig-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            Paper = Path.Combine(Dir, "paper.txt");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterStandIn.exe");
            // Paths are quoted so spaces survive. The card is appended only when given, so
            // PrinterStandIn receives four or five arguments.
            string args = "\"" + exe + "\" " + Port + " \"" + Paper + "\" " + model + (card != null ? " \"" + card + "\"" : "");
            process = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false });
            // Waits up to 100 × 100 ms = 10 s for the process to create the port file. If the file
            // never appears, the constructor still returns, and the problem surfaces at Open in
            // Connect.
            for (int i = 0; i < 100 && !File.Exists(Port); i++)
                Thread.Sleep(100);
        }

        //A Printer connected to the stand-in, as the program connects it
        public Printer Connect()
        {
            // The port is opened before the Printer gets it, and connect() must follow. The port
            // is kept in the field so Dispose can close it.
            serial = new SerialPort(Port, 115200) { Handshake = Handshake.RequestToSend };
            serial.Open();
            Printer printer = new Printer(serial);
            printer.connect();
            return printer;
        }

        //What it printed, once it holds the text (or after 5 s)
        public string PaperWith(string text)
        {
            string paper = "";
            // Rereads the whole paper file every 100 ms, up to 50 times. It returns the last
            // content read whether or not the text appeared.
            for (int i = 0; i < 50 && !(paper = File.ReadAllText(Paper)).Contains(text); i++)
                Thread.Sleep(100);
            return paper;
        }

        public void Dispose()
        {
            // serial stays null if Connect was never called. The port closes before the process is
            // killed, and WaitForExit lets the process end before its port file and directory are
            // deleted.
            if (serial != null) serial.Close();
            process.Kill();
            process.WaitForExit();
            File.Delete(Port);
            Directory.Delete(Dir, true);
        }
    }
}
