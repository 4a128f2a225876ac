/*
 * Keeps an in-memory model of a virtual camera's ONVIF media service: profiles, video sources,
 * source and encoder configurations, encoder options, PTZ configurations and audio collections,
 * most of them held in dictionaries keyed by token. createProfile builds one H.264 or MPEG-4 chain
 * in order: an encoder configuration with its options, then a video source, then a source
 * configuration that points at that source, and last a profile that joins them with a PTZ
 * configuration and a stream URL. Tokens and names come from VirtualOnvifStringGenerator and use
 * the target dictionary's current count, so indexes start at zero and start again after clear. The
 * get methods unwrap the cs wrapper classes into plain ONVIF types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;

using OnvifServer.ServiceReference;
using NLog;

namespace OnvifServer.VirtualOnvifCamera
{
    public class VirtualOnvifMedia
    {
        public Dictionary<string, csProfile> profiles;
        public Dictionary<string, csVideoSourceConfiguration> videoSourceConfigurations;
        public Dictionary<string, VideoEncoderConfiguration> videoEncoderConfigurations;
        public Dictionary<string, VideoEncoderConfigurationOptions> videoEncoderConfigurationOptions;
        public Dictionary<string, AudioSourceConfiguration> audioSourceConfigurations;
        public Dictionary<string, AudioEncoderConfiguration> audioEncoderConfigurations;
        public Dictionary<string, AudioOutputConfiguration> audioOutputConfigurations;
        public Dictionary<string, AudioDecoderConfiguration> audioDecoderConfigurations;

        public Dictionary<string, csVideoSource> videoSources;
        /// <summary>
        /// Set to 2 in initExtra. clear does not reset it.
        /// </summary>
        public int guaranteedNumberOfVideoEncoderInstances;
        public Dictionary<string, AudioSource> audioSources;
        public Dictionary<string, AudioOutput> audioOutputs;

        public Dictionary<string, VideoAnalyticsConfiguration> videoAnalyticsConfigurations;
        public Dictionary<string, MetadataConfiguration> metadataConfigurations;
        /// <summary>
        /// addProfile looks up PTZ configurations here by token. setPTZConfigurations replaces this
        /// whole dictionary, and clear leaves it as it is.
        /// </summary>
        public Dictionary<string, VirtualOnvifPTZConfiguration> ptzConfigurations;
        /// <summary>
        /// Nothing in this class assigns capabilities, so it stays null unless a caller sets it.
        /// </summary>
        public Capabilities2 capabilities;

        /// <summary>
        /// Every dictionary is allocated here, so no collection field is null after construction.
        /// The PTZ dictionary starts empty, so createProfile fails until it is filled or replaced
        /// through setPTZConfigurations.
        /// </summary>
        public VirtualOnvifMedia()
        {
            initProfiles();
            initSources();
            initConfigurations();
            initExtra();
        }

        void initProfiles()
        {
            profiles = new Dictionary<string, csProfile>();
        }

        void initSources()
        {
            videoSources = new Dictionary<string, csVideoSource>();
            audioSources = new Dictionary<string, AudioSource>();
            audioOutputs = new Dictionary<string, AudioOutput>();
        }

        void initConfigurations()
        {
            videoSourceConfigurations = new Dictionary<string, csVideoSourceConfiguration>();
            videoEncoderConfigurations = new Dictionary<string, VideoEncoderConfiguration>();
            videoEncoderConfigurationOptions = new Dictionary<string, VideoEncoderConfigurationOptions>();
            audioSourceConfigurations = new Dictionary<string, AudioSourceConfiguration>();
            audioEncoderConfigurations = new Dictionary<string, AudioEncoderConfiguration>();
            audioOutputConfigurations = new Dictionary<string, AudioOutputConfiguration>();
            audioDecoderConfigurations = new Dictionary<string, AudioDecoderConfiguration>();
            ptzConfigurations = new Dictionary<string, VirtualOnvifPTZConfiguration>();
        }

        void initExtra()
        {
            guaranteedNumberOfVideoEncoderInstances = 2;
            videoAnalyticsConfigurations = new Dictionary<string, VideoAnalyticsConfiguration>();
            metadataConfigurations = new Dictionary<string, MetadataConfiguration>();
        }

        /// <summary>
        /// Empties every collection except ptzConfigurations. Tokens come from Count, so after this
        /// call the next profile, source and configuration each get index 0 again.
        /// </summary>
        public void clear()
        {
            profiles.Clear();
            videoSources.Clear();
            audioSources.Clear();
            audioOutputs.Clear();
            videoSourceConfigurations.Clear();
            videoEncoderConfigurations.Clear();
            videoEncoderConfigurationOptions.Clear();
            audioSourceConfigurations.Clear();
            audioEncoderConfigurations.Clear();
            audioOutputConfigurations.Clear();
            audioDecoderConfigurations.Clear();
            videoAnalyticsConfigurations.Clear();
            metadataConfigurations.Clear();
        }

        /// <summary>
        /// Returns the new profile's token. On a fresh instance, the first call creates encoder
        /// configuration 0, video source 0, source configuration 0 and profile 0, and a second call
        /// creates index 1 of each. If ptzConfigurationToken is not a key of ptzConfigurations, the
        /// final lookup throws KeyNotFoundException, but the encoder configuration, source and
        /// source configuration have already been stored by then.
        /// </summary>
        public string createProfile(string URL, int width, int height, int govLength, H264Profile profile, int quality, int bitrateLimit, int framerate, int frameRateLimit, string ptzConfigurationToken)
        {
            string videoEncoderConfigurationToken;
            string videoSourceConfigurationToken;

            H264Configuration h264 = new H264Configuration();
            h264.GovLength = govLength;
            h264.H264Profile = profile;

            // govLength goes into the H.264 block; the rate-control encoding interval is 1, every
            // frame encoded, as the options advertise.
            videoEncoderConfigurationToken = addVideoEncoderConfiguration(
                VideoEncoding.H264, 
                h264, 
                null, 
                width, height, quality, bitrateLimit, 1, frameRateLimit
                );

            // The source has to exist first because its token becomes the configuration's
            // SourceToken. The bounds cover the whole frame, starting at 0,0.
            videoSourceConfigurationToken = addVideoSourceConfiguration(
                addVideoSource(width, height, framerate),
                0, 0, width, height
                );

            return addProfile(videoEncoderConfigurationToken, videoSourceConfigurationToken, ptzConfigurationToken, URL);
            
        }

        /// <summary>
        /// Same chain as the H.264 overload. Here the MPEG-4 block is filled and the H.264 argument
        /// is null.
        /// </summary>
        public string createProfile(string URL, int width, int height, int govLength, Mpeg4Profile profile, int quality, int bitrateLimit, int framerate, int frameRateLimit, string ptzConfigurationToken)
        {
            string videoEncoderConfigurationToken;
            string videoSourceConfigurationToken;

            Mpeg4Configuration mpeg4 = new Mpeg4Configuration();
            mpeg4.GovLength = govLength;
            mpeg4.Mpeg4Profile = profile;

            videoEncoderConfigurationToken = addVideoEncoderConfiguration(
                VideoEncoding.MPEG4,
                null,
                mpeg4,
                width, height, quality, bitrateLimit, 1, frameRateLimit
                );

            videoSourceConfigurationToken = addVideoSourceConfiguration(
                addVideoSource(width, height, framerate),
                0, 0, width, height
                );

            return addProfile(videoEncoderConfigurationToken, videoSourceConfigurationToken, ptzConfigurationToken, URL);

        }

        /// <summary>
        /// Resolves the three tokens to their stored objects through the dictionary indexer, which
        /// throws KeyNotFoundException for an unknown token and ArgumentNullException for a null
        /// one.
        /// </summary>
        public string addProfile(
            string videoEncoderConfiguration,
            string videoSourceConfiguration,
            string ptzConfiguration,
            string url
            )
        {
            // The index is the profile count before this insert. With two profiles stored, the new
            // one gets index 2.
            string token = VirtualOnvifStringGenerator.generateToken(VirtualOnvifStringGenerator.videoProfile, profiles.Count);
            string name = VirtualOnvifStringGenerator.generateName(VirtualOnvifStringGenerator.videoProfile, profiles.Count);

            addProfile(
                name,
                token,
                videoEncoderConfigurations[videoEncoderConfiguration],
                videoSourceConfigurations[videoSourceConfiguration],
                ptzConfigurations[ptzConfiguration],
                url);

            return token;
        }

        /// <summary>
        /// profiles.Add throws ArgumentException if the token is already a key. fixedSpecified must
        /// be true for XmlSerializer to emit the optional fixed value. The PTZ wrapper supplies its
        /// inner configuration, so a null ptzConfiguration throws.
        /// </summary>
        public void addProfile(
            string name,
            string token,
            VideoEncoderConfiguration videoEncoderConfiguration,
            csVideoSourceConfiguration videoSourceConfiguration,
            VirtualOnvifPTZConfiguration ptzConfiguration,
            string url
            )
        {
            profiles.Add(token, new csProfile()
            {
                profile  =
                new Profile()
                {
                    token = token,
                    Name = name,
                    @fixed = true,
                    fixedSpecified = true,
                    VideoEncoderConfiguration = videoEncoderConfiguration,
                    VideoSourceConfiguration = videoSourceConfiguration.videoSourceConfiguration,
                    PTZConfiguration = ptzConfiguration.configuration
                },
                streamUrl = url
            });
        }

        /// <summary>
        /// The source starts with an empty mode dictionary. The returned token is what
        /// addVideoSourceConfiguration takes as sourceToken. The int frame rate from createProfile
        /// is widened to float here.
        /// </summary>
        public string addVideoSource(int width, int height, float framerate)
        {
            string token = VirtualOnvifStringGenerator.generateToken(VirtualOnvifStringGenerator.videoSource, videoSources.Count);

            videoSources.Add(token, new csVideoSource()
            {
                videoSource =
                new VideoSource()
                {
                    token = token,
                    Resolution = new VideoResolution() 
                    { 
                        Width = width,
                        Height = height
                    },
                    Framerate = framerate
                },
                
                videoSourceModes = new Dictionary<string, VideoSourceMode>()
            });

            return token;
        }

        public string addVideoSourceConfiguration(
            string sourceToken,
            int x, int y,
            int width, int height)
        {
            string token = VirtualOnvifStringGenerator.generateToken(VirtualOnvifStringGenerator.videoSourceConfig, videoSourceConfigurations.Count);
            string name = VirtualOnvifStringGenerator.generateName(VirtualOnvifStringGenerator.videoSourceConfig, videoSourceConfigurations.Count);

            // This configuration is stored with UseCount 1, while encoder configurations start at
            // 0. The OSD configuration and option collections start empty.
            videoSourceConfigurations.Add(token, new csVideoSourceConfiguration()
            {
                 videoSourceConfiguration =
                 new VideoSourceConfiguration()
                 {
                    Name = name,
                    token = token,
                    SourceToken = sourceToken,
                    UseCount = 1,
                    Bounds = new IntRectangle()
                    {
                        x = x,
                        y = y,
                        width = width, 
                        height = height
                    }
                 }, 
                 osdConfigurations = new Dictionary<string, OSDConfiguration>(),
                 osdConfigurationOptions = new List<OSDConfigurationOptions>()
            });
 
            return token;
        }

        /// <summary>
        /// Within this class, callers pass one of h264 and mpeg4 as null, matching encoding. The
        /// options entry is stored under the same token as the configuration.
        /// </summary>
        public string addVideoEncoderConfiguration(VideoEncoding encoding,
            H264Configuration h264, Mpeg4Configuration mpeg4,
            int width, int height, float quality, 
            int bitrateLimit, int encodingInterval, int frameRateLimit
            )
        {
            string token = VirtualOnvifStringGenerator.generateToken(VirtualOnvifStringGenerator.videoEncoderConfig, videoEncoderConfigurations.Count);
            string name = VirtualOnvifStringGenerator.generateName(VirtualOnvifStringGenerator.videoEncoderConfig, videoEncoderConfigurations.Count);

            // Multicast is fixed to port 6000, TTL 15 and no auto-start. SessionTimeout PT1M is an
            // ISO 8601 duration of one minute.
            videoEncoderConfigurations.Add(token, new VideoEncoderConfiguration()
            {
                token = token,
                Name = name,
                UseCount = 0,
                Encoding = encoding,

                H264 = h264,
                MPEG4 = mpeg4,

                Multicast = new MulticastConfiguration()
                {
                    Address = new IPAddress()
                    {
                        IPv4Address = "0",
                        Type = IPType.IPv4
                    },
                    Port = 6000,
                    TTL = 15,
                    AutoStart = false
                },

                Quality = quality,
                RateControl = new VideoRateControl()
                {
                    BitrateLimit = bitrateLimit,
                    EncodingInterval = encodingInterval,
                    FrameRateLimit = frameRateLimit
                },
                Resolution = new VideoResolution() { Width = width, Height = height },
                SessionTimeout = "PT1M"

            });

            // Only H264 and MPEG4 add an options entry. Any other encoding leaves
            // videoEncoderConfigurationOptions without this token, so a lookup by token has to
            // allow for a missing key.
            switch (encoding)
            {
                case VideoEncoding.H264:
                    // The advertised H.264 options are encoding interval 1, frame rate 25 to 30,
                    // quality fixed at 30, and the Baseline profile only.
                    videoEncoderConfigurationOptions.Add(token, new VideoEncoderConfigurationOptions()
                    {
                        H264 = new H264Options()
                        {
                            EncodingIntervalRange = new IntRange()
                            {
                                Min = 1,
                                Max = 1
                            },
                            FrameRateRange = new IntRange() 
                            {
                                Min = 25,
                                Max = 30
                            },
                            GovLengthRange = new IntRange()
                            {
                                Min = 1,
                                Max = 1
                            },
                            H264ProfilesSupported = new List<H264Profile>() {
                                H264Profile.Baseline
                            }.ToArray(),
                            ResolutionsAvailable = new List<VideoResolution>() {
                                new VideoResolution()
                                {
                                    // The only resolution offered is the one this configuration
                                    // was created with. For example, 1280x720 yields a single
                                    // 1280x720 entry.
                                    Width = width,
                                    Height = height
                                }
                            }.ToArray(),
                            
                        },
                        QualityRange = new IntRange() { Min = 30, Max = 30 }
                    });
                    break;
                case VideoEncoding.MPEG4:
                    // The MPEG-4 options use the same ranges as H.264, and SP is the only profile.
                    videoEncoderConfigurationOptions.Add(token, new VideoEncoderConfigurationOptions()
                    {
                        MPEG4 = new Mpeg4Options()
                        {
                            EncodingIntervalRange = new IntRange()
                            {
                                Min = 1,
                                Max = 1
                            },
                            FrameRateRange = new IntRange()
                            {
                                Min = 25,
                                Max = 30
                            },
                            GovLengthRange = new IntRange()
                            {
                                Min = 1,
                                Max = 1
                            },
                            Mpeg4ProfilesSupported = new List<Mpeg4Profile>() {
                                Mpeg4Profile.SP
                            }.ToArray(),
                            ResolutionsAvailable = new List<VideoResolution>() {
                                new VideoResolution()
                                {
                                    Width = width,
                                    Height = height
                                }
                            }.ToArray(),

                        },
                        QualityRange = new IntRange() { Min = 30, Max = 30 }
                    });
                    break;
            }
            return token;
        }

        /// <summary>
        /// Builds a new list on each call, in the dictionary's enumeration order. Adding to or
        /// removing from the list does not change the stored dictionary.
        /// </summary>
        public List<VideoSourceConfiguration> getVideoSourceConfigurations()
        {
            return videoSourceConfigurations.Values.Select(o => o.videoSourceConfiguration).ToList();
        }

        public List<VideoSource> getVideoSources()
        {
            return videoSources.Values.Select(o => o.videoSource).ToList();
        }

        /// <summary>
        /// The stream URLs in the csProfile wrappers are dropped here. Only the ONVIF Profile
        /// objects are returned.
        /// </summary>
        public List<Profile> getProfiles()
        {
            return profiles.Values.Select(o => o.profile).ToList();
        }

        /// <summary>
        /// Stores the caller's dictionary reference without copying it, so later changes the caller
        /// makes to it are seen by addProfile.
        /// </summary>
        public void setPTZConfigurations(Dictionary<string, VirtualOnvifPTZConfiguration> configs)
        {
            ptzConfigurations = configs;
        }
    }
    
    /// <summary>
    /// Pairs an ONVIF VideoSource with its modes, keyed by string. addVideoSource always creates
    /// the mode dictionary empty.
    /// </summary>
    public class csVideoSource
    {
        public VideoSource videoSource;
        public Dictionary<string, VideoSourceMode> videoSourceModes;
    }

    /// <summary>
    /// Pairs a VideoSourceConfiguration with its OSD configurations and OSD options.
    /// getVideoSourceConfigurations returns only the inner configuration.
    /// </summary>
    public class csVideoSourceConfiguration
    {
        public VideoSourceConfiguration videoSourceConfiguration;
        public Dictionary<string, OSDConfiguration> osdConfigurations;
        public List<OSDConfigurationOptions> osdConfigurationOptions;
    }

    /// <summary>
    /// Ties an ONVIF Profile to the stream URL passed to addProfile. getProfiles drops the URL.
    /// </summary>
    public class csProfile
    {
        public Profile profile;
        public string streamUrl;
    }
}
