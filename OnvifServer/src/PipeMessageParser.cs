/*
 * Turns each XML text message that arrives on the pipe into a command object and runs it against
 * the shared Server, and runs a stop command when the pipe closes. The root element is read as
 * PipeMessage, and the name of its child element chooses which Command subclass is built. A
 * failure to parse or to execute is only logged, and the next message is handled as usual.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace OnvifServer.src
{
    public class PipeMessageParser
    {
        private Server m_server;
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The element name picks the concrete type: a child named StartOnvifCommand becomes a
        /// StartOnvifCommand, and a message with no known child leaves command null.
        /// </summary>
        public class PipeMessage
        {
            [XmlElement(ElementName = "StopOnvifCommand", Type = typeof(StopOnvifCommand))]
            [XmlElement(ElementName = "SetCameraParametersCommand", Type = typeof(SetCameraParametersCommand))]
            [XmlElement(ElementName = "SetOnvifParamsCommand", Type = typeof(SetOnvifParamsCommand))]
            [XmlElement(ElementName = "SetUserPresetsCommand", Type = typeof(SetUserPresetsCommand))]
            [XmlElement(ElementName = "SetPresetTokenCommand", Type = typeof(SetPresetTokenCommand))]
            [XmlElement(ElementName = "StartOnvifCommand", Type = typeof(StartOnvifCommand))]
            [XmlElement(ElementName = "SetSystemPresetsCommand", Type = typeof(SetSystemPresetsCommand))]
            public Command command;
        }

        public PipeMessageParser(Server server)
        {
            m_server = server;
        }

        public void onReadMessage(string message)
        {
            PipeMessageParser.logger.Info("Received: {0}", message);
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(PipeMessage));
                PipeMessage result = (PipeMessage)s.Deserialize(new StringReader(message));
                // A null command throws here and ends in the catch, just like malformed XML.
                result.command.Execute(m_server);
            }
            catch(Exception e)
            {
                PipeMessageParser.logger.Error(e.Message);
            }
        }

        public void onClose()
        {
            PipeMessageParser.logger.Info("Generating close command");
            Command command = new StopOnvifCommand();
            command.Execute(m_server);
        }
    }
}
