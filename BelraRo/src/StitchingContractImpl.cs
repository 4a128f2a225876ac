/*
 * Runs one shared stitching-contract instance that tracks the requested stitching and augmented
 * reality channel counts and reports whether the current licence covers them. A caller first gets
 * a session random from GetSessionId. It then calls SetChannels with a key that must equal the
 * hash of the Sk bytes and that random. SetChannels clears the random after every attempt, whether
 * it succeeds or fails. Accepted or loaded licences go through OnNewLicence, which checks the
 * 48-hour window, stores the licence, re-evaluates the status and arms a one-shot timer that
 * zeroes the licensed counts. SyncObject guards the licence data, the counts and LicenseResult
 * between service calls and the timer thread.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Timers;
using Ixdalin.Vms.VideoStitcher;
using BelraRo.ManagedClasses;
using System.ServiceModel;
using NLog;

namespace BelraRo
{
    /// <summary>
    /// Single instance mode gives every WCF call the same object, so the fields persist between
    /// requests and concurrent calls share them.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    class StitchingContractImpl : IStitchingContract, IDisposable
    {
        /// <summary>
        /// Read once in the constructor; it falls back to an empty Version when the contract has no
        /// ContractVersionAttribute.
        /// </summary>
        private readonly Version version;
        public readonly LicensingResult LicenseResult;
        public int CountChannels { get; internal set; }
        public int CountAugRealChannels { get; internal set; }

        public delegate void OnLicence( LicenceData data );
        public static event OnLicence OnLicenceEvent;

        public LicenceData data = new LicenceData();
        /// <summary>
        /// An empty array means no open session, and VerifyKey then rejects every key.
        /// </summary>
        private byte[] random = new byte[0];
        private readonly object SyncObject = new object();


        private static readonly Guid Sk = new Guid( "00000000-0000-0000-0000-000000000000" );
        private static NLog.Logger logger = Log.get();

        public StitchingContractImpl()
        {
            // LicenseResult is readonly, so only its fields change later, and GetLicenseStatus
            // hands out this same object.
            LicenseResult = new LicensingResult { Status = default( LicensingStatus ) };

            var version = typeof( IStitchingContract ).GetCustomAttribute<ContractVersionAttribute>();
            this.version = version?.Version ?? new Version();
        }

        public Version GetVersion()
		{
            return version;
		}

        public byte[] GetSessionId()
        {
            // Overwrites any earlier random, so only a key built from the latest session id can
            // verify.
            random = CryptoHelper.CreateRandom();
            return random;
        }
        public LicensingResult GetLicenseStatus()
        {
            lock ( SyncObject )
            {
                return LicenseResult;
            }
        }
        public void SetChannels( string key, int maxCountStitchingChannels, int maxCountAugmentedRealityChannels )
        {
            lock ( SyncObject )
            {
                if ( VerifyKey( key ) )
                {
                    // Start is now, so OnNewLicence accepts this licence and arms its expiry 48
                    // hours from now.
                    var data = new LicenceData
                    {
                        nStitchingChannels = maxCountStitchingChannels,
                        nAugmentedRealityChannels = maxCountAugmentedRealityChannels,
                        start = DateTime.Now
                    };
                    OnNewLicence( data );
                    OnLicenceEvent( data );
                }
                else
                {
                    logger.Info( "Invalid message" );
                }
                // Clearing on both branches stops a key from being reused, so every new attempt
                // needs a fresh GetSessionId.
                ClearRandom();
            }
        }
        public void SetLicenceRequest( LicenceRequest request )
        {
            lock ( SyncObject )
            {
                this.CountChannels = request.m_cameraCount;
                this.CountAugRealChannels = request.m_augmentedRealityCount;
                CheckLicenceRequest();
            }
        }
        public void OnLicenceLoad( LicenceData data )
        {
            lock ( SyncObject )
            {
                OnNewLicence( data );
            }
        }

        static readonly TimeSpan LicenceExpirationTime = new TimeSpan(48, 0, 0);
        Timer LicenceTimer;
        public void OnNewLicence( LicenceData licence )
		{
		    // A start after the current time is refused; for example, start 10:00 with now 09:00
		    // returns here.
		    if ( licence.start.CompareTo( DateTime.Now ) > 0 )
            {
		        logger.Error($"Licence starts in the future, invalid");
                return;
            }

		    // Example: a start at 08:00 on day one expires at 08:00 on day three, and at 08:00 on
		    // day two expiresIn is 24 hours.
		    var expiration = licence.start.Add( LicenceExpirationTime );
            if ( expiration.CompareTo( DateTime.Now) <= 0 )
            {
                logger.Error($"Licence is expired, invalid");
                return;
            }

		    var expiresIn = expiration.Subtract( DateTime.Now );
		    logger.Info( $"New licence expires in {expiresIn.ToString()}");
            // Replaced only after both checks pass, so a refused licence leaves the previous data
            // and timer in place.
            data = licence;
            CheckLicenceRequest();
            SetupExpiration( expiresIn );
        }

        void SetupExpiration( TimeSpan expirationTime )
        {
            if ( expirationTime.Ticks < 0 )
            {
                logger.Debug("Trying to set a negative expiration time");
                return;
            }

            // Unhooks and disposes the old timer so that an earlier licence's expiry cannot zero a
            // newer one.
            if ( LicenceTimer != null )
            {
                LicenceTimer.Elapsed -= OnLicenceExpired;
                LicenceTimer.Stop();
                LicenceTimer.Dispose();
            }

            logger.Info( $"Setting up expiration timer for : {expirationTime.ToString()}" );
		    LicenceTimer = new Timer( expirationTime.TotalMilliseconds );
		    LicenceTimer.Elapsed += OnLicenceExpired;
		    // Fires once; a new timer is armed only by the next accepted licence.
		    LicenceTimer.AutoReset = false;
		    LicenceTimer.Enabled = true;
        }

        void OnLicenceExpired( object source, ElapsedEventArgs e )
		{
            logger.Info( $"Licence expired" );
            // The Elapsed handler runs on a pool thread, so it takes the lock before changing
            // data.
            lock ( SyncObject )
            {
                // With both maxima at zero, any nonzero requested count makes CheckLicenceRequest
                // report LicenseFailure.
                data.nStitchingChannels = 0;
                data.nAugmentedRealityChannels = 0;
                CheckLicenceRequest();
            }
        }

        /// <summary>
        /// Every call to this method inside the class runs under SyncObject.
        /// </summary>
        public void CheckLicenceRequest()
        {
            logger.Info( $"Checking licence request. Current status: {LicenseResult.Status.ToString()}; " +
		                 $"Cameras: {CountChannels}; MaxChannels: {data.nStitchingChannels}; " +
		                 $"AR: {CountAugRealChannels}; MaxAR: {data.nAugmentedRealityChannels};" );

            // Stitching is checked first, so when both counts exceed their maxima the reason names
            // stitching. Example: 4 cameras against 2 licensed fails, while equal counts pass.
            if ( CountChannels > data.nStitchingChannels )
            {
                LicenseResult.Status = LicensingStatus.LicenseFailure;
                LicenseResult.FailureReason = "Not enough stitching channels licensed";
                logger.Info( "Resulting licence request: {0}; FailureReason: {1}",
                    LicenseResult.Status.ToString(), LicenseResult.FailureReason );
            }
            else if ( CountAugRealChannels > data.nAugmentedRealityChannels )
            {
                LicenseResult.Status = LicensingStatus.LicenseFailure;
                LicenseResult.FailureReason = "Not enough augmented reality channels licensed";
                logger.Info( "Resulting licence request: {0}; FailureReason: {1}",
                    LicenseResult.Status.ToString(), LicenseResult.FailureReason);
            }
            else
            {
                LicenseResult.Status = LicensingStatus.Licensed;
                LicenseResult.FailureReason = string.Empty;
                logger.Info("Resulting licence request: {0};",
                    LicenseResult.Status.ToString());

            }
        }
        private void ClearRandom()
        {
            random = new byte[0];
        }

        private bool VerifyKey( string key )
        {
            if ( string.IsNullOrEmpty( key ) )
            {
                return false;
            }
            if ( random.Length == 0 )
            {
                return false;
            }
            // The key must match the hash of the Sk bytes and the session random exactly, as an
            // ordinal string comparison.
            var test = CryptoHelper.CreateHash( Sk.ToByteArray(), random );
            return test == key;
        }

        public void Dispose()
        {
        }
    }
}
