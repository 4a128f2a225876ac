/*
 * Tests the stitching service both through a WCF client, with the service hosted on a loopback
 * port, and through direct calls on the same object. The tests cover the version and fresh session
 * ids, licence status against a loaded licence and a channel request, refused SetChannels calls,
 * the 48-hour window of a loaded licence, expiry clearing channels on its own, and the user
 * validator. xUnit builds a new instance for each test, so each test has its own service and host,
 * and Dispose aborts both.
 */
using System;
using System.IdentityModel.Tokens;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using BelraRo;
using BelraRo.ManagedClasses;
using Ixdalin.Vms.VideoStitcher;
using Xunit;

namespace Tests.BelraRo
{
    public class StitchingContractTests : IDisposable
    {
        /// <summary>
        /// Licence state set directly on this object, such as OnLicenceLoad or SetLicenceRequest,
        /// is what later calls through the client see, because the host wraps this same instance.
        /// </summary>
        readonly StitchingContractImpl service = new StitchingContractImpl();
        ServiceHost host;

        // Hosts the service as BelraRo.exe does, on a free loopback port, without sign-in (Mono's WCF
        // never hands HTTP Basic credentials to the validator), and returns a client of it.
        // A port is used once per run, so no pooled connection to an earlier host is reused.
        static readonly System.Collections.Generic.HashSet<int> usedPorts = new System.Collections.Generic.HashSet<int>();
        IStitchingContract client;

        /// <summary>
        /// Binds a listener to port 0 so the OS picks a free port, reads that port back and
        /// releases it. The loop repeats until the port is one this run has not used before.
        /// </summary>
        IStitchingContract Hosted()
        {
            int port;
            do
            {
                var listener = new TcpListener( IPAddress.Loopback, 0 );
                listener.Start();
                port = ( (IPEndPoint)listener.LocalEndpoint ).Port;
                listener.Stop();
            } while ( !usedPorts.Add( port ) );
            var address = $"http://127.0.0.1:{port}/StitchingContract";
            host = Program.CreateHost( service, address, BasicHttpSecurityMode.None );
            host.Open();
            // The 10-second send timeout turns a hung call into a test failure rather than a
            // blocked run.
            var binding = new BasicHttpBinding { SendTimeout = TimeSpan.FromSeconds( 10 ) };
            // The channel is kept in a field so that Dispose can abort it.
            return client = ChannelFactory<IStitchingContract>.CreateChannel( binding, new EndpointAddress( address ) );
        }

        /// <summary>
        /// Abort is used rather than Close, so teardown does not wait on a graceful shutdown. Both
        /// calls are null-conditional because the direct-call tests never call Hosted.
        /// </summary>
        public void Dispose()
        {
            ( client as IClientChannel )?.Abort();
            host?.Abort();
        }

        [Fact]
        public void GetVersionAndFreshSessionIds()
        {
            var client = Hosted();
            Assert.Equal( new Version( 1, 0 ), client.GetVersion() );
            var first = client.GetSessionId();
            Assert.NotEmpty( first );
            // Each call must return a different id.
            Assert.NotEqual( first, client.GetSessionId() );
        }

        /// <summary>
        /// The loaded licence allows 4 stitching and 1 augmented-reality channel. In the 5,2 case
        /// both counts exceed it, yet the stitching reason is reported, so the stitching count is
        /// checked first. A licensed result carries an empty reason.
        /// </summary>
        [Theory]
        [InlineData( 4, 1, LicensingStatus.Licensed, "" )]
        [InlineData( 5, 1, LicensingStatus.LicenseFailure, "Not enough stitching channels licensed" )]
        [InlineData( 4, 2, LicensingStatus.LicenseFailure, "Not enough augmented reality channels licensed" )]
        [InlineData( 5, 2, LicensingStatus.LicenseFailure, "Not enough stitching channels licensed" )]
        public void LicenseStatusFollowsRequest( int cameras, int augmentedReality, LicensingStatus status, string reason )
        {
            var client = Hosted();
            // Until a licence is loaded, the status is NotLicensed rather than LicenseFailure.
            Assert.Equal( LicensingStatus.NotLicensed, client.GetLicenseStatus().Status );
            service.OnLicenceLoad( new LicenceData { nStitchingChannels = 4, nAugmentedRealityChannels = 1, start = DateTime.Now } );
            service.SetLicenceRequest( new LicenceRequest { m_cameraCount = cameras, m_augmentedRealityCount = augmentedReality } );
            var result = client.GetLicenseStatus();
            Assert.Equal( status, result.Status );
            Assert.Equal( reason, result.FailureReason );
        }

        /// <summary>
        /// With no licence loaded and one camera requested, a refused key leaves zero channels and
        /// a failure status. The private random field must then be empty, whether or not a session
        /// id was asked for first.
        /// </summary>
        [Theory]
        [InlineData( true, "wrong" )]
        [InlineData( true, "" )]
        [InlineData( true, null )]
        [InlineData( false, "wrong" )]
        public void SetChannelsWithBadKeyChangesNothingAndSpendsSessionId( bool askSessionId, string key )
        {
            var client = Hosted();
            service.SetLicenceRequest( new LicenceRequest { m_cameraCount = 1 } );
            if ( askSessionId )
                client.GetSessionId();
            client.SetChannels( key, 16, 16 );
            Assert.Equal( 0, service.data.nStitchingChannels );
            Assert.Equal( LicensingStatus.LicenseFailure, client.GetLicenseStatus().Status );
            // The field is read by reflection because it is private.
            var random = (byte[])typeof( StitchingContractImpl ).GetField( "random", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( service );
            Assert.Empty( random );
        }

        /// <summary>
        /// The start is offset from now in hours: 0 and -47.9 fall inside the 48 hours, -48.1 is
        /// past them, and +0.1 lies in the future and is refused.
        /// </summary>
        [Theory]
        [InlineData( 0, true )]
        [InlineData( -47.9, true )]
        [InlineData( 0.1, false )]
        [InlineData( -48.1, false )]
        public void LoadedLicenceCountsFor48HoursFromItsStart( double startHours, bool accepted )
        {
            service.SetLicenceRequest( new LicenceRequest { m_cameraCount = 2 } );
            service.OnLicenceLoad( new LicenceData { nStitchingChannels = 2, start = DateTime.Now.AddHours( startHours ) } );
            Assert.Equal( accepted ? LicensingStatus.Licensed : LicensingStatus.LicenseFailure, service.GetLicenseStatus().Status );
        }

        [Fact]
        public void ExpiredLicenceDropsChannels()
        {
            service.SetLicenceRequest( new LicenceRequest { m_cameraCount = 2 } );
            // The start is set one second short of 48 hours ago, so the licence is valid now and
            // expires during the wait below.
            service.OnLicenceLoad( new LicenceData { nStitchingChannels = 2, nAugmentedRealityChannels = 1, start = DateTime.Now.AddHours( -48 ).AddSeconds( 1 ) } );
            Assert.Equal( LicensingStatus.Licensed, service.GetLicenseStatus().Status );
            Thread.Sleep( 2500 );
            // The counts are read before any further call, so the service must clear them by
            // itself within the 2.5-second wait.
            Assert.Equal( 0, service.data.nStitchingChannels );
            Assert.Equal( 0, service.data.nAugmentedRealityChannels );
            Assert.Equal( LicensingStatus.LicenseFailure, service.GetLicenseStatus().Status );
        }

        /// <summary>
        /// Each pair differs from the accepted credentials in user, password or both, and Validate
        /// must throw for each.
        /// </summary>
        [Theory]
        [InlineData( "admin", "wrong" )]
        [InlineData( "guest", "PASSWORD_PLACEHOLDER" )]
        [InlineData( "", "" )]
        public void UserValidatorRefusesWrongUserOrPassword( string user, string password )
        {
            Assert.Throws<SecurityTokenValidationException>( () => new UserValidator().Validate( user, password ) );
        }
    }
}
