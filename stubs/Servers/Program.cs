// Stand-in server for GIS MT and the local module: command line entry point.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace StandIn.Servers
{
    public static class Program
    {
        private const string Usage =
            "Usage: Servers.exe [--gismt PORT[,PORT...]] [--module PORT] [--data PATH]\n" +
            "                   [--unstable PORT[:STATUS]]... [--delay PORT:MS]...";

        public static int Main(string[] args)
        {
            var gisMtPorts = new List<int>();
            int? modulePort = null;
            string dataPath = null;
            var unstable = new List<int[]>();
            var delays = new List<int[]>();
            try
            {
                for (var i = 0; i < args.Length; i++)
                {
                    var value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException("Missing value after " + args[i]);
                    switch (args[i])
                    {
                        case "--gismt": gisMtPorts.AddRange(value.Split(',').Select(int.Parse)); break;
                        case "--module": modulePort = int.Parse(value); break;
                        case "--data": dataPath = value; break;
                        case "--unstable": unstable.Add(value.Split(':').Select(int.Parse).ToArray()); break;
                        case "--delay": delays.Add(value.Split(':').Select(int.Parse).ToArray()); break;
                        default: throw new ArgumentException("Unknown option " + args[i]);
                    }

                    i++;
                }

                if (gisMtPorts.Count == 0 && modulePort == null)
                {
                    throw new ArgumentException("Give --gismt and/or --module");
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            StandInServers servers;
            try
            {
                servers = new StandInServers(gisMtPorts, modulePort, dataPath) { Log = Console.Out };
                foreach (var u in unstable)
                {
                    servers.SetUnstable(u[0], u.Length > 1 ? u[1] : 503);
                }

                foreach (var d in delays)
                {
                    servers.SetHealthDelay(d[0], d[1]);
                }

                servers.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Cannot start: " + e.Message);
                return 1;
            }

            using (servers)
            {
                foreach (var url in servers.GisMtBaseUrls)
                {
                    Console.WriteLine("GIS MT stand-in at " + url);
                }

                if (servers.ModuleBaseUrl != null)
                {
                    Console.WriteLine("Local module stand-in at " + servers.ModuleBaseUrl);
                }

                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };

                // A pipe on stdin is a lifeline: the server stops when it closes. /dev/null (a
                // background job) is not, so then only Ctrl+C or a signal stops it.
                if (!StdinIsDevNull())
                {
                    new Thread(() =>
                    {
                        while (Console.In.ReadLine() != null)
                        {
                        }

                        stop.Set();
                    }) { IsBackground = true }.Start();
                }

                stop.Wait();
                Console.WriteLine("Stopping.");
            }

            return 0;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        private static bool StdinIsDevNull()
        {
            try
            {
                var buffer = new byte[256];
                var length = readlink("/proc/self/fd/0", buffer, buffer.Length);
                return length > 0 && Encoding.UTF8.GetString(buffer, 0, length) == "/dev/null";
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
