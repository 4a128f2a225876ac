/*
 * Checks each incoming WCF request before dispatch, admitting some operations without credentials
 * and requiring a WS-Security UsernameToken for the rest. AfterReceiveRequest buffers the message,
 * takes the body's first element as the action, and matches it against PreAuthActions and the
 * WS-Discovery Probe. Other requests have their token read from the Security header and checked by
 * Authenticator; with no Security header, anonymous access is tried. Rejections leave as
 * exceptions thrown by Faulter, and accepted requests are replaced by a CleanUp copy with xsi:type
 * attributes removed. PreAuthActions and Authenticator must be set before the first request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IdentityModel.Selectors;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using NLog;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.ServiceModel.Samples.CustomToken;
using OnvifServer.Authentication;
using System.IdentityModel.Tokens;
using System.ServiceModel.Description;

namespace OnvifServer
{
    public class AuthenticationMessageInspector : IDispatchMessageInspector
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Entries are matched against the body element's namespace, a slash, and its local name,
        /// as exact case-sensitive strings.
        /// </summary>
        public List<string> PreAuthActions;
        /// <summary>
        /// Only its validation methods are used here.
        /// </summary>
        public CustomUsernameTokenAuthenticator Authenticator;
        /// <summary>
        /// Always returns null as correlation state; BeforeSendReply ignores it.
        /// </summary>
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            // A message can be read only once, so a buffered copy is taken and each CreateMessage
            // call gives a fresh readable message.
            MessageBuffer buffer = request.CreateBufferedCopy(int.MaxValue);
            Message wcfmessage = buffer.CreateMessage();
            XmlDictionaryReader reader = wcfmessage.GetReaderAtBodyContents();
            // The action comes from the body's first element, not the SOAP action header; a body
            // element GetStatus in namespace N gives the key N/GetStatus.
            var action = new XmlQualifiedName(reader.LocalName, reader.NamespaceURI);
            OperationContext CurrentContext = OperationContext.Current;
            System.ServiceModel.Channels.MessageProperties IncomingProperties = CurrentContext.IncomingMessageProperties;
            var endpoint = IncomingProperties[System.ServiceModel.Channels.RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
            logger.Info("Message from {0}: {1}", endpoint.Address, action.Name);
            if (PreAuthActions.Contains(action.Namespace + "/" + action.Name)) {
                request = CleanUp(buffer.CreateMessage());
                //If we are a probe we also want no requirements.
            } else if (action.Name == "Probe" && action.Namespace == "http://schemas.xmlsoap.org/ws/2005/04/discovery") {
                request = CleanUp(buffer.CreateMessage());
            } else {
                // Without a request context the header cannot be read, so the request is rejected
                // as NotAuthorized with HTTP 401.
                if (OperationContext.Current.RequestContext == null) {
                    Faulter.InvalidToken();
                    logger.Error("Request context empty");
                }
                // The token is read from the request context's message, but it is the buffered
                // copy that is forwarded on success.
                wcfmessage = OperationContext.Current.RequestContext.RequestMessage;
                var serializer = new UsernameSecurityTokenSerializer();
                var tokenList = new List<SecurityToken>();
                // FindHeader returns -1 when the header is absent, which sends control to the
                // anonymous branch.
                var position = wcfmessage.Headers.FindHeader("Security", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
                if (position >= 0) {
                    var headerreader = wcfmessage.Headers.GetReaderAtHeader(position);
                    // Scans forward through the header for the first UsernameToken; a Security
                    // header without one is rejected.
                    if (headerreader.ReadToFollowing("UsernameToken", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd")) {
                        var token = serializer.ReadToken(headerreader, SecurityTokenResolver.CreateDefaultSecurityTokenResolver(tokenList.AsReadOnly(), false));
                        // ValidateTokenCore's return value is not inspected; the request is
                        // accepted unless it throws.
                        if (Authenticator.CanValidateTokenCore(token)) {
                            Authenticator.ValidateTokenCore(token);
                            request = CleanUp(buffer.CreateMessage());
                            logger.Debug("Security valid");
                        } else {
                            Faulter.InvalidToken();
                            logger.Error("Security invalid");
                        }
                    } else {
                        Faulter.InvalidToken();
                        logger.Error("Security header empty");
                    }
                }   else {
                    // An empty username and password are offered; a false result rejects the
                    // request with HTTP 401.
                    if (Authenticator.ValidateAnonymous(new UsernameInfo("", ""))) {
                        request = CleanUp(buffer.CreateMessage());
                        logger.Debug("Security anonymous valid");
                    } else {
                        Faulter.NoSecurityHeader();
                        logger.Error("Security anonymous invalid");
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Writes the message out as XML, removes every xsi:type attribute anywhere in the
        /// envelope, then parses the result back into a message with the original SOAP version.
        /// </summary>
        private Message CleanUp(Message message) {
            XDocument returndoc = new XDocument();

            MemoryStream bufferStream = new MemoryStream();
            XmlWriter writer = XmlWriter.Create(bufferStream);
            message.WriteMessage(writer);
            writer.Flush();
            bufferStream.Position = 0;
            // Position was reset to zero so the document is loaded from the start of what was just
            // written.
            returndoc = XDocument.Load(XmlReader.Create(bufferStream));

            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            returndoc.Descendants().Attributes(xsi + "type").Remove();

            // Truncating the stream keeps trailing bytes of the first write from following the
            // rewritten document.
            bufferStream.SetLength(0);
            writer = XmlWriter.Create(bufferStream);
            returndoc.WriteTo(writer);
            writer.Flush();
            bufferStream.Position = 0;
            XmlReader reader = XmlReader.Create(bufferStream);
            //Read a message from an XmlReader
            return Message.CreateMessage(reader, int.MaxValue, message.Version);
        }

        /// <summary>
        /// Replies pass through unchanged.
        /// </summary>
        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }
    }
}
