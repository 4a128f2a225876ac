/*
 * When added to an endpoint, wires in a message inspector that carries the pre-authentication
 * action list and a username-token authenticator built from the password provider, and registers
 * HttpErrorHandler on the channel dispatcher.
 */
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Microsoft.ServiceModel.Samples.CustomToken;
using OnvifServer.Authentication;

namespace OnvifServer
{
    /// <summary>
    /// Puts the WS-UsernameToken check and the ONVIF fault shaping on the endpoint it is added to.
    /// </summary>
    public class AuthenticationBehaviour : IEndpointBehavior
    {
        public List<string> PreAuthActions;
        public UsernamePasswordProvider UsernamePasswordProvider;

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Both fields are read only when WCF applies this behaviour, so they must be set
            // before the host opens; assigning another list or provider afterwards does not reach
            // the inspector.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new AuthenticationMessageInspector
            {
                PreAuthActions = PreAuthActions,
                Authenticator = new CustomUsernameTokenAuthenticator(UsernamePasswordProvider)
            });
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new HttpErrorHandler());
        }

        public void Validate(ServiceEndpoint endpoint) { }
    }
}
