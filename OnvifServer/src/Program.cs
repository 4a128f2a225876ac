/*
 * Wires the process together: the parser gets pipe messages and the close event, and the sender
 * relays Server requests back. Main opens the pipe, starts the sender thread and returns while
 * that thread keeps running.
 */
using Solrovio.Model;
using OnvifServer.src;

namespace OnvifServer
{
    public static class Program
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private static Server m_server = new Server();
        private static PipeMessageParser m_parser = new PipeMessageParser(m_server);
        private static NamedPipeClient m_pipe = new NamedPipeClient(@"ZenvaLia_OnvifPipe", m_parser.onReadMessage, m_parser.onClose);
        private static PipeMessageSender m_sender = new PipeMessageSender(m_pipe, m_server);

        static void Main(string[] args)
        {
            Program.logger.Debug("Started ONVIF process");
            m_pipe.open();
            m_sender.start();
        }
    }
}
