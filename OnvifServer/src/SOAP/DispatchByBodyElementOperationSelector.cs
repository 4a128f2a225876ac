/*
 * Chooses the operation that handles a message by looking up its first body element's name and
 * namespace in the map built by DispatchByBodyBehaviorAttribute.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace OnvifServer.SOAP
{
    class DispatchByBodyElementOperationSelector : IDispatchOperationSelector
    {
        private Dictionary<XmlQualifiedName, string> dispatchDictionary;

        public DispatchByBodyElementOperationSelector(
           Dictionary<XmlQualifiedName, string> dispatchDictionary)
        {
            this.dispatchDictionary = dispatchDictionary;
        }

        // A copy of the message is created to allow selection of the body reader at this time
        private Message CreateMessageCopy(Message message, XmlDictionaryReader body)
        {
            Message copy = Message.CreateMessage(message.Version, message.Headers.Action, body);
            copy.Headers.CopyHeadersFrom(message);
            copy.Properties.CopyProperties(message.Properties);
            return copy;
        }

        public string SelectOperation(ref Message message)
        {
            // Reading the body consumes the message, so it is rebuilt around this reader and
            // handed back through ref; the copy is made even when no operation matches.
            XmlDictionaryReader body = message.GetReaderAtBodyContents();
            XmlQualifiedName bodyName = new XmlQualifiedName(body.LocalName, body.NamespaceURI);
            message = CreateMessageCopy(message, body);

            // For a body element GetCapabilities in the device service namespace, the result is
            // the name of the operation whose request wrapper has that name; unknown elements give
            // null.
            if (dispatchDictionary.ContainsKey(bodyName))
            {
                return dispatchDictionary[bodyName];
            }
            else
            {
                return null;
            }
        }
    }
    

}
