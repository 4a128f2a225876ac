/*
 * Hosts the stitching contract as a WCF service over basic HTTP, with user names and passwords
 * checked by UserValidator. Main reads the address, security mode and channel counts from app
 * settings and builds the host through CreateHost. It then opens the host and sends the licence
 * request. It waits for Enter before closing, and logs each licence event.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Security;
using Ixdalin.Vms.VideoStitcher;
using BelraRo.ManagedClasses;

namespace BelraRo
{
    // Does the part of the stitcher (the host program, outside this repo) that starts this service.
    class Program
    {
        private static NLog.Logger logger = Log.get();

        public static ServiceHost CreateHost( StitchingContractImpl service, string address, BasicHttpSecurityMode security )
        {
            var binding = new BasicHttpBinding( security );
            // Only this mode asks clients for Basic credentials; other modes keep the binding's
            // default credential type.
            if ( security == BasicHttpSecurityMode.TransportCredentialOnly )
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            var host = new ServiceHost( service, new Uri( address ) );
            host.AddServiceEndpoint( typeof( IStitchingContract ), binding, "" );
            host.Credentials.UserNameAuthentication.UserNamePasswordValidationMode = UserNamePasswordValidationMode.Custom;
            host.Credentials.UserNameAuthentication.CustomUserNamePasswordValidator = new UserValidator();
            return host;
        }

        static void Main( string[] args )
        {
            var settings = ConfigurationManager.AppSettings;
            // The handler goes on the static event before the service exists or any request is
            // made.
            StitchingContractImpl.OnLicenceEvent += data => logger.Info( $"New licence: {data.nStitchingChannels} stitching, {data.nAugmentedRealityChannels} AR channels from {data.start}" );
            using ( var service = new StitchingContractImpl() )
            {
                // Enum.Parse matches case-sensitively and throws when Security names no
                // BasicHttpSecurityMode member.
                var host = CreateHost( service, settings["Address"], (BasicHttpSecurityMode)Enum.Parse( typeof( BasicHttpSecurityMode ), settings["Security"] ) );
                host.Open();
                // int.Parse throws on a missing or non-numeric count, and the host is already open
                // by then.
                service.SetLicenceRequest( new LicenceRequest { m_cameraCount = int.Parse( settings["StitchingChannels"] ), m_augmentedRealityCount = int.Parse( settings["AugmentedRealityChannels"] ) } );
                logger.Info( $"Stitching contract listening on {settings["Address"]}; press Enter to stop" );
                Console.ReadLine();
                host.Close();
            }
        }
    }
}
