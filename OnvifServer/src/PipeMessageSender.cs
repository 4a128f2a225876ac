/*
 * Forwards camera control requests gathered by the Server to the other process over the named
 * pipe, on a thread of its own. The Server keeps one queue of request kinds and a separate queue
 * of payloads for each kind. The thread dequeues a kind, then takes one item from the matching
 * payload queue and sends it through the pipe with its type. It starts working only once the pipe
 * reports open and stops when the pipe reports closed.
 */
using OnvifServer.ManagedClasses;
using System.Threading;
using Solrovio.Model;

namespace OnvifServer.src
{
    public class PipeMessageSender
    {
        private Server m_server;
        private NamedPipeClient m_pipe;
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public PipeMessageSender(NamedPipeClient pipe, Server server)
        {
            m_server = server;
            m_pipe = pipe;
        }

        public void start()
        {
            // Created as a foreground thread, the Thread default, so it keeps the process running
            // after Main returns until the pipe closes.
            Thread thread = new Thread(this.threadedFunction);
            thread.Start();
        }

        private void threadedFunction()
        {
            PipeMessageSender.logger.Debug("Waiting for pipe to be open");

            while (!m_pipe.isOpen()) Thread.Sleep(10);

            PipeMessageSender.logger.Debug("PipeMessageSender started");

            // Each pass takes at most one request kind; when none is queued it goes straight back
            // to checking the pipe.
            while (m_pipe.isOpen())
            {
                ONVIFREQUEST request;
                if (m_server.getRequest(out request))
                {
                    switch (request)
                    {
                        // The kind and its payload are dequeued separately, so when the payload
                        // queue is empty the kind is used up and nothing is sent.
                        case ONVIFREQUEST.ABSOLUTE:
                            {
                                PTZRequest ptzReq;
                                if (m_server.getAbsolutePTZRequest(out ptzReq))
                                {
                                    m_pipe.send<PTZRequest>(ptzReq);
                                }
                            }
                            break;
                        case ONVIFREQUEST.RELATIVE:
                            {
                                PTZRequest ptzReq;
                                if (m_server.getRelativePTZRequest(out ptzReq))
                                {
                                    m_pipe.send<PTZRequest>(ptzReq);
                                }
                            }
                            break;
                        case ONVIFREQUEST.CONTINUOUS:
                            {
                                PTZRequest ptzReq;
                                if (m_server.getContinuousPTZRequest(out ptzReq))
                                {
                                    m_pipe.send<PTZRequest>(ptzReq);
                                }
                            }
                            break;
                        case ONVIFREQUEST.STOP:
                            {
                                StopPTZRequest stopReq;
                                if (m_server.getStopPTZRequest(out stopReq))
                                {
                                    m_pipe.send<StopPTZRequest>(stopReq);
                                }
                            }
                            break;
                        case ONVIFREQUEST.GOTOPRESET:
                            {
                                GotoPresetRequest gotoPresetReq;
                                if (m_server.getGotoPresetRequest(out gotoPresetReq))
                                {
                                    m_pipe.send<GotoPresetRequest>(gotoPresetReq);
                                }
                            }
                            break;
                        case ONVIFREQUEST.SETPRESET:
                            {
                                SetPresetRequest setPresetReq;
                                if (m_server.getSetPresetRequest(out setPresetReq))
                                {
                                    m_pipe.send<SetPresetRequest>(setPresetReq);
                                }
                            }
                            break;
                        case ONVIFREQUEST.REMOVEPRESET:
                            {
                                RemovePresetRequest removePresetReq;
                                if (m_server.getRemovePresetRequest(out removePresetReq))
                                {
                                    m_pipe.send<RemovePresetRequest>(removePresetReq);
                                }
                            }
                            break;
                        // Any other kind is dropped without sending.
                        default:
                            break;
                    }
                }
            }

            // Reached once isOpen turns false; requests still queued stay in the Server.
            PipeMessageSender.logger.Debug("Stopping PipeMessageSender");
        }
    }
}
