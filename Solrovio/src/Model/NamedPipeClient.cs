/*
 * Connects to a pipe server on the local machine from a background thread, then reads its text
 * line by line, passing each line to the read callback until the server closes, when close runs
 * the close callback. open starts the connection and returns at once; send writes an object as XML
 * on the same pipe and does nothing until connected. Both callbacks run on the background thread,
 * not on the caller's.
 */
using System;
using System.IO.Pipes;
using System.IO;
using System.Threading;
using System.Xml.Schema;
using System.Xml.Serialization;
using NLog;
 

namespace Solrovio.Model
{
    public class NamedPipeClient {
        public delegate void onRead(string message);
        public delegate void onClose();

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private NamedPipeClientStream pipeClient;
        private StreamWriter         sw;
        private StreamReader         sr;

        private onRead                readCallback;
        private onClose               closeCallback;
        private bool                  connected;

        public NamedPipeClient(string name, onRead read, onClose close) {
            // "." names the local machine; the stream can both send and receive.
            pipeClient = new NamedPipeClientStream(".", name, PipeDirection.InOut, PipeOptions.Asynchronous);
            sw = new StreamWriter(pipeClient);
            sr = new StreamReader(pipeClient);
            readCallback = read;
            closeCallback = close;
        }

        public void open() {
            logger.Debug("Opening pipe");
            if (pipeClient.IsConnected) {
                logger.Debug("Cant open, client already connected");
                return;
            }
            // Each call that finds no connection starts a new thread, and open returns without
            // waiting for it.
            Thread connectThread = new Thread(threadedFunction);
            connectThread.Start();
        }

        public void threadedFunction() {
            logger.Debug("Started threaded function, connecting");
            try {
                // Waits up to 5000 ms for the server; on timeout or the other caught errors the
                // thread just ends with no callback, since IsConnected stays false.
                pipeClient.Connect(5000);
            } catch (TimeoutException e) {
                logger.Debug("Could not connect to pipe, timeout: {0}", e.Message);
            } catch (InvalidOperationException e) {
                logger.Debug("Could not connect to pipe, invalid operation: {0}", e.Message);
            } catch (IOException e) {
                logger.Debug("Could not connect to pipe, io exception: {0}", e.Message);
            }

            if (pipeClient.IsConnected) {
                connected = true;
                logger.Debug("Started reading from pipe");
                // Loops while read returns true; each read blocks until a full line arrives or the
                // server closes.
                for (bool read = true; read; read = this.read()); //while true
                logger.Debug("Stopped reading from pipe, closing");
                close();
            }
        }

        /// <summary>
        /// closeCallback runs only if the pipe was connected, so it runs at most once per
        /// connection. A pipe the server closed reports not connected, so the connection made in
        /// threadedFunction is what counts.
        /// </summary>
        public void close() {
            if (!connected) {
                logger.Debug("Cant close, client not connected");
                return;
            }
            connected = false;
            pipeClient.Close();
            closeCallback();
        }

        public void send<T>(T o) {
            if (!pipeClient.IsConnected) {
                logger.Debug("Cant send, client not connected");
                return;
            }

            try {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // XmlSerializer writes no trailing newline; it flushes the StreamWriter once the
                // document is written.
                serializer.Serialize(sw, o);
            } catch (InvalidOperationException e) {
                // Logs the message of each exception down the InnerException chain, stopping
                // before the innermost one.
                Exception ex = e;
                logger.Debug("Could not send message");
                while (ex.InnerException != null) {
                    logger.Debug(ex.Message);
                    ex = ex.InnerException;
                }
            }
        }

        private bool read() {
            String line;
            // Each newline ends a message: a server writing a, newline, b, newline triggers two
            // callbacks, with a and then b; ReadLine returns null only at end of stream.
            line = sr.ReadLine();
            if (line == null) {
                logger.Debug("Pipe server closed connection");
                return false; //force termination of the read loop
            }

            readCallback(line);
            return true;
        }

        public bool isOpen() {
            // Reports the live pipe state, unlike the connected flag that close checks.
            return pipeClient.IsConnected;
        }
    }
}
