// Stand-in for the stitcher (a host program outside this repository) at its end of the named pipe
// ZenvaLia_OnvifPipe, which OnvifServer.exe connects to. It serves the pipe, sends the command
// lines of a file (or stdin), one PipeMessage XML document a line, and prints each XML document
// OnvifServer sends back. At the end of its input it closes the pipe.
//   StitcherStandIn.exe [commands.txt]   (PridaDex starts it so, with no argument, as the configurator)
//   StitcherStandIn.exe --encrypt PASSWORD   prints the password and iv for SetOnvifParamsCommand
//   StitcherStandIn.exe --preview SCENEFOLDER  as PridaDex starts the preview: says so and runs until
//                                              it is closed
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Solrovio.Helper;

namespace StitcherStandIn
{
    public static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "--encrypt")
            {
                byte[] iv = new byte[16];
                RandomNumberGenerator.Create().GetBytes(iv);
                Console.WriteLine("<password>" + Encryptor.Encrypt(args[1], iv) + "</password><iv>" + Encryptor.GetString(iv) + "</iv>");
                return 0;
            }
            if (args.Length == 2 && args[0] == "--preview")
            {
                Console.Error.WriteLine("[stand-in] previewing " + Path.Combine(args[1], "scene.xml"));
                Thread.Sleep(Timeout.Infinite);
            }
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            using (NamedPipeServerStream pipe = new NamedPipeServerStream("ZenvaLia_OnvifPipe", PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {
                Console.Error.WriteLine("[stand-in] waiting for OnvifServer on ZenvaLia_OnvifPipe");
                pipe.WaitForConnection();
                Console.Error.WriteLine("[stand-in] connected");
                Thread reader = new Thread(() => printDocuments(new StreamReader(pipe, Encoding.UTF8)));
                reader.IsBackground = true;
                reader.Start();
                StreamWriter writer = new StreamWriter(pipe, new UTF8Encoding(false));
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    Console.Error.WriteLine("[stand-in] sending " + line);
                    writer.WriteLine(line);
                    writer.Flush();
                }
                // Give the last replies time to arrive before the pipe closes.
                Thread.Sleep(500);
                Console.Error.WriteLine("[stand-in] end of input, closing pipe");
            }
            return 0;
        }

        /// <summary>
        /// The documents arrive back to back, each starting with an XML declaration and with no
        /// line ends between them; each is printed on one line once it parses.
        /// </summary>
        private static void printDocuments(StreamReader reader)
        {
            StringBuilder pending = new StringBuilder();
            char[] buffer = new char[4096];
            try
            {
                int n;
                while ((n = reader.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(buffer, 0, n);
                    string text = pending.ToString();
                    int start = 0;
                    while (true)
                    {
                        int next = text.IndexOf("<?xml", start + 1, StringComparison.Ordinal);
                        string candidate = next < 0 ? text.Substring(start) : text.Substring(start, next - start);
                        try
                        {
                            XDocument doc = XDocument.Parse(candidate);
                            Console.WriteLine(doc.Root.ToString(SaveOptions.DisableFormatting));
                            start = next < 0 ? text.Length : next;
                        }
                        catch (System.Xml.XmlException)
                        {
                            break;
                        }
                        if (next < 0)
                        {
                            break;
                        }
                    }
                    pending.Remove(0, start);
                }
            }
            catch (IOException)
            {
            }
            Console.Error.WriteLine("[stand-in] OnvifServer closed the pipe");
        }
    }
}
