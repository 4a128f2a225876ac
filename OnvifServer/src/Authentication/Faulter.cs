/*
 * Builds WCF SOAP faults for an ONVIF service, each carrying a nested fault code chain. Nested
 * classes form a hierarchy: ONVIFFault assembles the chain, SenderFault and ReceiverFault fix the
 * top-level code, and leaf classes such as InvalidHostnameFault fix the generic and specific
 * subcodes and a default reason. The static methods at the end throw csFaultException instead,
 * which also records an HTTP status code in a public field. Every subcode created here uses the
 * namespace held in ter.
 */
using System;
using System.ServiceModel;
using System.Net;

namespace OnvifServer.Authentication
{
    class Faulter
    {
        //Basic Faults:
         static string notAuthorized = "NotAuthorized";
         /// <summary>
         /// Top-level code names placed at the head of every chain; sender is used by the
         /// SenderFault branch and the first two throwing methods, receiver by the ReceiverFault
         /// branch and Fault().
         /// </summary>
         static string sender = "Sender";
         static string receiver = "Receiver";
         /// <summary>
         /// Namespace given to every generic and specific subcode in this file, including those
         /// built by the throwing methods.
         /// </summary>
         static string ter = "http://www.onvif.org/ver10/error";
        /// <summary>
        /// Serves as both the reason and the detail argument in all three throwing methods.
        /// </summary>
        static string senderNotAuthorized ="Sender not Authorized";

        /// <summary>
        /// ONVIF Fault with support for subcodes
        /// </summary>
        public class ONVIFFault : FaultException
        {
            /// <summary>
            /// The reason text is tagged with the "en" language. The code chain is built by a
            /// static helper because it must be computed inside the base constructor call.
            /// </summary>
            public ONVIFFault(string reason, string code, FaultCode generic, FaultCode specific = null)
                : base(new FaultReason(new FaultReasonText(reason, "en")), getFaultCode(code, generic, specific))
            {
            }

            /// <summary>
            /// Produces either a two-level chain (code &gt; generic) or a three-level chain (code
            /// &gt; generic &gt; specific).
            /// </summary>
            private static FaultCode getFaultCode(string code, FaultCode generic, FaultCode specific)
            {
                // With no specific subcode, generic is attached directly, subcodes and all.
                if (specific == null)
                {
                    return new FaultCode(code, generic);
                }
                else
                {
                    // A FaultCode's subcode is fixed at construction, so generic is rebuilt from
                    // its name and namespace with specific attached; any subcode generic already
                    // had is dropped. For example, InvalidHostnameFault yields Sender >
                    // InvalidArgVal > InvalidHostname.
                    return new FaultCode(code, new FaultCode(generic.Name, generic.Namespace, specific));
                }
            }
        }

        /// <summary>
        /// Fixes the top-level code to sender; callers choose the generic and optional specific
        /// subcodes.
        /// </summary>
        public class SenderFault : ONVIFFault
        {
            public SenderFault(string reason, FaultCode generic, FaultCode specific = null)
                : base(reason, sender, generic, specific)
            {
            }
        }

        /// <summary>
        /// Generic InvalidArgVal code; the leaf classes below add only their own specific subcode
        /// and reason.
        /// </summary>
        public class InvalidArgValFault : SenderFault
        {
            public InvalidArgValFault(string reason = "Argument Value Invalid", FaultCode specific = null)
                : base(reason, new FaultCode("InvalidArgVal", ter), specific)
            {
            }
        }

        /// <summary>
        /// No subclass is shown, so callers may pass a specific subcode or leave the chain at
        /// Sender &gt; OperationProhibited.
        /// </summary>
        public class OperationProhibitedFault : SenderFault
        {
            public OperationProhibitedFault(string reason = "Operation not Permitted", FaultCode specific = null)
                : base(reason, new FaultCode("OperationProhibited", ter), specific)
            {
            }
        }

        /// <summary>
        /// Each leaf below takes no arguments and yields a fixed three-level chain, Sender &gt;
        /// InvalidArgVal &gt; its own code.
        /// </summary>
        public class InvalidHostnameFault : InvalidArgValFault
        {
            public InvalidHostnameFault() : base("Invalid name", new FaultCode("InvalidHostname", ter)) { }
        }

        public class InvalidIPv4AddressFault : InvalidArgValFault
        {
            public InvalidIPv4AddressFault() : base("The suggested IPv4 address is invalid", 
                new FaultCode("InvalidIPv4Address", ter)) { }
        }

        public class NoEntityFault : InvalidArgValFault
        {
            public NoEntityFault() : base("No such PTZ node", new FaultCode("NoEntity", ter)) { }
        }

        public class NoConfigFault : InvalidArgValFault
        {
            public NoConfigFault() : base("No such configuration", new FaultCode("NoConfig", ter)) { }
        }
        
        public class NoProfileFault : InvalidArgValFault
        {
            public NoProfileFault() : base("Profile token does not exist", new FaultCode("NoProfile", ter)) { }
        }

        public class NoPTZProfileFault : InvalidArgValFault
        {
            public NoPTZProfileFault()
                : base("Profile miss PTZ configuration", new FaultCode("NoPTZProfile", ter))
            { }
        }

        // Receiver faults
        public class ReceiverFault : ONVIFFault
        {
            /// <summary>
            /// Fixes the top-level code to receiver, mirroring SenderFault.
            /// </summary>
            public ReceiverFault(string reason, FaultCode generic, FaultCode specific = null)
                : base(reason, receiver, generic, specific)
            {
            }
        }

        /// <summary>
        /// Chain is Receiver &gt; ActionNotSupported, optionally followed by a specific subcode.
        /// </summary>
        public class ActionNotSupportedFault : ReceiverFault
        {
            public ActionNotSupportedFault(string reason = "Optional Action Not Implemented", FaultCode specific = null)
                : base(reason, new FaultCode("ActionNotSupported", ter), specific)
            {
            }
        }

        /// <summary>
        /// The generic subcode name is Action, while the default reason reads ActionFailed.
        /// </summary>
        public class ActionFault : ReceiverFault
        {
            public ActionFault(string reason = "ActionFailed", FaultCode specific = null)
                : base(reason, new FaultCode("Action", ter), specific)
            {
            }
        }

        public class NoSuchServiceFault : ActionNotSupportedFault
        {
            public NoSuchServiceFault() : base("The service is not supported", new FaultCode("NoSuchService", ter)) { }
        }

        /// <summary>
        /// Gives Receiver &gt; ActionNotSupported &gt; MaxNVTProfiles.
        /// </summary>
        public class MaxNVTProfiles : ActionNotSupportedFault
        {
            public MaxNVTProfiles() : base("Maximum number reached", new FaultCode("MaxNVTProfiles", ter)) { }
        }

        /// <summary>
        /// Gives Receiver &gt; Action &gt; TooManyPresets.
        /// </summary>
        public class TooManyPresets : ActionFault
        {
            public TooManyPresets() : base("Number of presets limit reached", new FaultCode("TooManyPresets", ter)) { }
        }

        #region Old stuff
        /// <summary>
        ///     Faults a message with the internal code of NoSecurityHeader
        /// </summary>
        public static void NoSecurityHeader() 
        {
            // Chain is Sender > NotAuthorized > NotAuthorized, both subcodes in ter, paired with
            // HTTP 401.
            throw new csFaultException(sender, notAuthorized, ter, notAuthorized,
                ter,senderNotAuthorized, senderNotAuthorized, HttpStatusCode.Unauthorized);
                
        }

        /// <summary>
        ///     Throw an invalid token error back to the client.
        /// </summary>
        public static void InvalidToken() { NoSecurityHeader(); }

        /// <summary>
        ///     Fault a message with Incorrect User Password
        /// </summary>
        public static void IncorrectUserPass() {
            throw new csFaultException(sender, notAuthorized, ter, notAuthorized,
                ter, senderNotAuthorized, senderNotAuthorized, HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// Faults a message with Faults.
        /// </summary>
        public static void Fault() {
            // Uses receiver at the top but the same subcodes and texts as the sender versions,
            // with HTTP 400.
            throw new csFaultException(receiver, notAuthorized, ter, notAuthorized,
                ter, senderNotAuthorized, senderNotAuthorized, HttpStatusCode.BadRequest);
        }

        #endregion Old stuff
    }

    /// <summary>
    /// Fault with a fixed three-level code chain and an attached HTTP status.
    /// </summary>
    class csFaultException : FaultException
    {

        /// <summary>
        /// Stored for whatever code catches the exception; the exception itself does not apply it.
        /// </summary>
        public HttpStatusCode code;
        /// <summary>
        /// value heads the chain with no namespace given, followed by subcodeValue and
        /// subsubcodeValue, each with its own namespace argument.
        /// </summary>
        public csFaultException(string value, string subcodeValue, string subcodens, string subsubcodeValue,
            string subsubcodens, string reason, string detail, HttpStatusCode httpCode) : 
            base(
                    new FaultReason(new FaultReasonText(reason,"en")),
                    new FaultCode(value,new FaultCode(subcodeValue,subcodens,
                        new FaultCode(subsubcodeValue, subsubcodens)))
            )
        {
            code = httpCode;
        }
    }
}
