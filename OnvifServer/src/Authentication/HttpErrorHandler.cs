using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;


using NLog;



namespace OnvifServer.Authentication
{
    class HttpErrorHandler : IErrorHandler
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returning false leaves session and channel handling to WCF; this handler only shapes the
        /// fault.
        /// </summary>
        public bool HandleError(Exception error)
        {
            return false;
        }


        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            logger.Warn("ErrorHandler: {0}", error.Message);
            // A null fault means no fault was built yet: it is built from the error when that is a
            // fault (csFaultException, ONVIFFault), otherwise as a generic ActionFailed fault.
            if (fault == null)
            {
                FaultException faultException = error as FaultException ?? new Faulter.ActionFault("ActionFailed", null);	// Onvif-specific
                fault = Message.CreateMessage(version, faultException.CreateMessageFault(), faultException.Action);
            }

            // Tag the response with csFaultException StatusCode (for Soap, Http)
            if (error is csFaultException)
            {
                csFaultException ex = error as csFaultException;
                HttpResponseMessageProperty hp = new HttpResponseMessageProperty();
                hp.StatusCode = ex.code;                
                fault.Properties.Add(HttpResponseMessageProperty.Name, hp);
            }
        }
    }
}
