/*
 * Makes a contract dispatch incoming messages by the qualified name of their body element instead
 * of by SOAP Action. When applied on the service side it maps the wrapper element name and
 * namespace of each operation's request to the operation name, then installs a selector built on
 * that map. The client-side, binding and validation hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;
using System.ServiceModel.Channels;
using System.ServiceModel;

namespace OnvifServer.SOAP
{    
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    internal sealed class DispatchByBodyBehaviorAttribute : Attribute, IContractBehavior
    {
        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            Dictionary<XmlQualifiedName, string> dispatchDictionary = new Dictionary<XmlQualifiedName, string>();

            foreach (OperationDescription description in contractDescription.Operations)
            {
                XmlQualifiedName qname = new XmlQualifiedName(
                   description.Messages[0].Body.WrapperName,
                   description.Messages[0].Body.WrapperNamespace);
                // Two operations with the same wrapper name and namespace make Add throw, which
                // fails the host when the behavior is applied.
                dispatchDictionary.Add(qname, description.Name);
            }
            dispatchRuntime.OperationSelector = new DispatchByBodyElementOperationSelector(dispatchDictionary);
        }

        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint) { }
    }

}
