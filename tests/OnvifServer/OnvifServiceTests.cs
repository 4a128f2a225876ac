using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using OnvifServer;
using OnvifServer.Authentication;
using OnvifServer.ServiceReference;
using OnvifServer.SOAP;
using Xunit;

namespace Tests.OnvifServer
{
    /// <summary>
    /// What the ONVIF services answer, and the WCF pieces around them: fault shaping, operation
    /// selection and the host's fault handling.
    /// </summary>
    public class OnvifServiceTests
    {
        /// <summary>
        /// Exposes the protected Fault() so a test can push the host into the Faulted state.
        /// </summary>
        private class FaultingHost : ServiceHost
        {
            public FaultingHost() : base(typeof(NetworkVideoTransmitter)) { }
            public void Break() { Fault(); }
        }

        [Fact]
        public void AuthenticationFault_KeepsItsCodeAndHttpStatus()
        {
            // ThrowsAny also accepts subclasses such as FaultException<T>.
            Exception error = Assert.ThrowsAny<FaultException>(() => Faulter.NoSecurityHeader());
            Message fault = null;

            // The handler must carry both the 401 status and the NotAuthorized subcode into the
            // reply message.
            new HttpErrorHandler().ProvideFault(error, MessageVersion.Soap12, ref fault);

            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpResponseMessageProperty)fault.Properties[HttpResponseMessageProperty.Name]).StatusCode);
            // int.MaxValue lets the whole fault be buffered.
            Assert.Equal("NotAuthorized", MessageFault.CreateFault(fault, int.MaxValue).Code.SubCode.Name);
        }

        [Fact]
        public void OperationSelector_KeepsEveryHeader()
        {
            XmlQualifiedName body = new XmlQualifiedName("GetNodes", "http://www.onvif.org/ver20/ptz/wsdl");
            DispatchByBodyElementOperationSelector selector = new DispatchByBodyElementOperationSelector(new Dictionary<XmlQualifiedName, string> { { body, "GetNodes" } });
            // The request as the authentication inspector hands it on: read from its envelope.
            Message message = Message.CreateMessage(XmlReader.Create(new StringReader(
                "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\"><s:Header>"
                + "<Security xmlns=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\">token</Security>"
                + "<Extra xmlns=\"urn:test\">x</Extra></s:Header><s:Body><GetNodes xmlns=\"" + body.Namespace + "\"/></s:Body></s:Envelope>")),
                int.MaxValue, MessageVersion.Soap12);

            // SelectOperation takes the message by ref and may replace it. The headers are
            // therefore checked on the message it leaves behind.
            Assert.Equal("GetNodes", selector.SelectOperation(ref message));
            // Both headers must survive selection, in their original order.
            Assert.Equal(new[] { "Security", "Extra" }, message.Headers.Select(h => h.Name));
        }

        [Fact]
        public void FaultedHost_IsAborted()
        {
            Server server = new Server();
            FaultingHost host = new FaultingHost();
            // The private fields are set by reflection so that the handler treats this host as
            // Server's open host.
            typeof(Server).GetField("onvifHost", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(server, host);
            typeof(Server).GetField("bOpen", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(server, true);
            // The handler is private, so it is bound by name.
            host.Faulted += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), server, "onvifHost_Faulted");
            bool closed = false;
            host.Closed += (s, e) => closed = true;

            // Mono raises Faulted inside Fault(), then throws and marks the host faulted again when a
            // handler has aborted it: the Closed event shows the abort.
            Record.Exception(() => host.Break());

            // Fault() may throw afterwards, so its exception is swallowed. Only the Closed event
            // is asserted.
            Assert.True(closed);
        }

        [Fact]
        public void GetCapabilities_WithoutCategory_ReturnsThemAll()
        {
            Server server = new Server();
            PipeCommandTests.Configured(server);

            // No category is set on the request, so every capability section must be filled.
            Capabilities1 all = ((Device)PipeCommandTests.Transmitter(server)).GetCapabilities(new GetCapabilitiesRequest()).Capabilities;

            Assert.NotNull(all.Device);
            Assert.NotNull(all.Media);
            Assert.NotNull(all.PTZ);
        }

        [Fact]
        public void RelativeZoom_IsInTheZoomTranslationSpace()
        {
            Server server = new Server();
            PipeCommandTests.Configured(server);
            PTZ ptz = PipeCommandTests.Transmitter(server);
            const string space = "http://www.onvif.org/ver10/tptz/ZoomSpaces/TranslationGenericSpace";

            // The node and the configuration must name the same zoom translation space.
            Assert.Equal(space, ptz.GetNodes(new GetNodesRequest()).PTZNode.Single().SupportedPTZSpaces.RelativeZoomTranslationSpace.Single().URI);
            Assert.Equal(space, ptz.GetConfigurations(new GetConfigurationsRequest()).PTZConfiguration.Single().DefaultRelativeZoomTranslationSpace);
        }
    }
}
