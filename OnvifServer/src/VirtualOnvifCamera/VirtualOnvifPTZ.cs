/*
 * Holds the state of a simulated PTZ service: fixed generic coordinate spaces, nodes, and
 * configurations that each carry their own status, presets and options. The constructor fills the
 * space lists first and wraps them into one PTZSpaces object, which addNode and addConfiguration
 * later attach to nodes and configuration options. Node and configuration tokens and names come
 * from VirtualOnvifStringGenerator, fed the current dictionary count. Preset methods look up a
 * configuration by token and do nothing, or return false, when it is missing. User presets are
 * capped by nMaxPresets, while system presets are not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OnvifServer.ServiceReference;

namespace OnvifServer.VirtualOnvifCamera
{
    /// <summary>
    /// Simulated PTZ service. All nodes share one set of generic spaces, and each configuration
    /// keeps its own presets, status and options.
    /// </summary>
    public class VirtualOnvifPTZ
    {
        /// <summary>
        /// These are the ONVIF generic pan-tilt spaces: position for absolute moves, translation
        /// for relative moves and velocity for continuous moves.
        /// </summary>
        private static string absolutePanTiltPositionUri = "http://www.onvif.org/ver10/tptz/PanTiltSpaces/PositionGenericSpace";
        private static string relativePanTiltPositionUri = "http://www.onvif.org/ver10/tptz/PanTiltSpaces/TranslationGenericSpace";
        private static string continuousPanTiltPositionUri = "http://www.onvif.org/ver10/tptz/PanTiltSpaces/VelocityGenericSpace";

        /// <summary>
        /// These are the zoom counterparts of the pan-tilt spaces above, used the same way for
        /// absolute, relative and continuous moves.
        /// </summary>
        private static string absoluteZoomPositionUri = "http://www.onvif.org/ver10/tptz/ZoomSpaces/PositionGenericSpace";
        /// <summary>
        /// Configurations copy this same value into DefaultRelativeZoomTranslationSpace, so both
        /// stay consistent with each other.
        /// </summary>
        private static string relativeZoomPositionUri = "http://www.onvif.org/ver10/tptz/ZoomSpaces/TranslationGenericSpace";
        private static string continuousZoomPositionUri = "http://www.onvif.org/ver10/tptz/ZoomSpaces/VelocityGenericSpace";

        /// <summary>
        /// The speed spaces hold the default move speed that addConfiguration writes into
        /// DefaultPTZSpeed, and they describe the ranges offered to clients.
        /// </summary>
        private static string speedPanTiltUri =  "http://www.onvif.org/ver10/tptz/PanTiltSpaces/GenericSpeedSpace";
        private static string speedZoomUri =   "http://www.onvif.org/ver10/tptz/ZoomSpaces/ZoomGenericSpeedSpace";

        /// <summary>
        /// Keyed by node token, and each PTZNode's own token equals its key.
        /// </summary>
        public Dictionary<string, PTZNode> nodes;
        /// <summary>
        /// Keyed by configuration token. The dictionary is public and can be handed by reference to
        /// VirtualOnvifMedia.setPTZConfigurations, so configurations added here later are visible
        /// to profile creation there.
        /// </summary>
        public Dictionary<string, VirtualOnvifPTZConfiguration> configurations;

        /// <summary>
        /// Adding to one of these lists after construction changes nothing already built, because
        /// nodes and options hold arrays copied from them.
        /// </summary>
        public List<Space2DDescription> absolutePanTiltPositionSpace;
        public List<Space2DDescription> relativePanTiltPositionSpace;
        public List<Space2DDescription> continuousPanTiltPositionSpace;

        public List<Space1DDescription> absoluteZoomPositionSpace;
        public List<Space1DDescription> relativeZoomPositionSpace;
        public List<Space1DDescription> continuousZoomPositionSpace;
        
        /// <summary>
        /// Speed spaces are one-dimensional even for pan-tilt, since a speed is a single value.
        /// </summary>
        public List<Space1DDescription> speedPanTiltSpace;
        public List<Space1DDescription> speedZoomSpace;

        /// <summary>
        /// Reassigning this field affects only nodes and configurations added afterwards; earlier
        /// ones keep the old object.
        /// </summary>
        public PTZSpaces defaultSupportedSpaces;
        public Capabilities capabilities;
        /// <summary>
        /// This starts at 0, so canAddUserPreset returns false until setMaxUserPresets is called
        /// with a positive value. It is one limit shared by all configurations, separate from each
        /// node's MaximumNumberOfPresets.
        /// </summary>
        public int nMaxPresets;

        /// <summary>
        /// initSpaces must run before any node or configuration is added, since both read
        /// defaultSupportedSpaces. Nodes and configurations start empty, and nMaxPresets starts at
        /// its default of 0.
        /// </summary>
        public VirtualOnvifPTZ()
        {
            initSpaces();
            initNodes();
            initConfigurations();
            initCapabilties();
        }

        /// <summary>
        /// Position and velocity axes span -1 to 1, while speed spans 0 to 1. These lists must be
        /// filled before defaultSupportedSpaces is built, because ToArray takes a snapshot of each
        /// list at that moment.
        /// </summary>
        void initSpaces()
        {
            absolutePanTiltPositionSpace = new List<Space2DDescription>();
            absolutePanTiltPositionSpace.Add(new Space2DDescription()
            {
                URI = absolutePanTiltPositionUri,
                XRange = new FloatRange() { Max = 1, Min = -1 },
                YRange = new FloatRange() { Max = 1, Min = -1 }
            });

            absoluteZoomPositionSpace = new List<Space1DDescription>();
            absoluteZoomPositionSpace.Add(new Space1DDescription()
            {
                URI = absoluteZoomPositionUri,
                XRange = new FloatRange() { Max = 1, Min = -1 }
            });

            relativePanTiltPositionSpace = new List<Space2DDescription>();
            relativePanTiltPositionSpace.Add(new Space2DDescription()
            {
                URI = relativePanTiltPositionUri,
                XRange = new FloatRange() { Max = 1, Min = -1 },
                YRange = new FloatRange() { Max = 1, Min = -1 }
            });

            relativeZoomPositionSpace = new List<Space1DDescription>();
            relativeZoomPositionSpace.Add(new Space1DDescription()
            {
                URI = relativeZoomPositionUri,
                XRange = new FloatRange() { Max = 1, Min = -1 }
            });

            continuousPanTiltPositionSpace = new List<Space2DDescription>();
            continuousPanTiltPositionSpace.Add(new Space2DDescription()
            {
                URI = continuousPanTiltPositionUri,
                XRange = new FloatRange() { Max = 1, Min = -1 },
                YRange = new FloatRange() { Max = 1, Min = -1 }
            });

            continuousZoomPositionSpace = new List<Space1DDescription>();
            continuousZoomPositionSpace.Add(new Space1DDescription()
            {
                URI = continuousZoomPositionUri,
                XRange = new FloatRange() { Max = 1, Min = -1 }
            });

            // Speed ranges start at 0 because a speed has no direction, while the velocity spaces
            // above run from -1 to 1 so their sign can give the direction.
            speedPanTiltSpace = new List<Space1DDescription>();
            speedPanTiltSpace.Add(new Space1DDescription()
            {
                URI = speedPanTiltUri,
                XRange = new FloatRange() { Max = 1, Min = 0 }
            });

            speedZoomSpace = new List<Space1DDescription>();
            speedZoomSpace.Add(new Space1DDescription()
            {
                URI = speedZoomUri,
                XRange = new FloatRange() { Max = 1, Min = 0 }
            });

            // Every node and every configuration's options refer to this one instance, so changing
            // it affects all of them.
            defaultSupportedSpaces = new PTZSpaces()
            {
                AbsolutePanTiltPositionSpace = absolutePanTiltPositionSpace.ToArray(),
                AbsoluteZoomPositionSpace = absoluteZoomPositionSpace.ToArray(),
                RelativePanTiltTranslationSpace = relativePanTiltPositionSpace.ToArray(),
                RelativeZoomTranslationSpace = relativeZoomPositionSpace.ToArray(),
                ContinuousPanTiltVelocitySpace = continuousPanTiltPositionSpace.ToArray(),
                ContinuousZoomVelocitySpace = continuousZoomPositionSpace.ToArray(),
                PanTiltSpeedSpace = speedPanTiltSpace.ToArray(),
                ZoomSpeedSpace = speedZoomSpace.ToArray()
            };
        }

        void initNodes()
        {
            nodes = new Dictionary<string, PTZNode>();
        }

        void initConfigurations()
        {
            configurations = new Dictionary<string, VirtualOnvifPTZConfiguration>();
        }

        void initCapabilties()
        {
            // Capabilities report support for neither E-flip nor reverse.
            capabilities = new Capabilities()
            {
                EFlip = false,
                Reverse = false
            };
        }

        /// <summary>
        /// Each node token comes from nodes.Count. maxPresets is only reported to clients; it is
        /// never enforced.
        /// </summary>
        public string addNode(int maxPresets, bool hasHome)
        {
            // Token and name use the same count, so with two nodes present both get index 2. No
            // method here removes nodes, so indexes only grow.
            string token = VirtualOnvifStringGenerator.generateToken(VirtualOnvifStringGenerator.ptzNode, nodes.Count);
            string name = VirtualOnvifStringGenerator.generateName(VirtualOnvifStringGenerator.ptzNode, nodes.Count);

            // FixedHomePosition is false whatever hasHome says, and every node points at the same
            // supported-spaces object.
            nodes.Add(token, new PTZNode()
            {
                token = token,
                Name = name,
                SupportedPTZSpaces = defaultSupportedSpaces,
                MaximumNumberOfPresets = maxPresets,
                HomeSupported = hasHome,
                FixedHomePosition = false
            });

            return token;
        }

        /// <summary>
        /// nodeToken is not checked against nodes. The pan and tilt speed share a single value for
        /// x and y.
        /// </summary>
        public string addConfiguration(
            string nodeToken, 
            float panTiltSpeed, float zoomSpeed,
            string homeToken, string homeName)
        {
            // Same count-based scheme as nodes. No method of this class removes configurations, so
            // the first gets index 0, the next 1, and so on.
            string token = VirtualOnvifStringGenerator.generateToken(VirtualOnvifStringGenerator.ptzConfig, configurations.Count);
            string name = VirtualOnvifStringGenerator.generateName(VirtualOnvifStringGenerator.ptzConfig, configurations.Count);

            // Pan-tilt and zoom limits repeat the -1 to 1 bounds of the absolute spaces but in new
            // objects, not shared with the space lists. DefaultPTZTimeout is an ISO 8601 duration
            // of ten seconds. The ramp Specified flags set to false make the XML serializer leave
            // those fields out. Status starts at the origin of the absolute spaces, with UtcTime
            // taken at creation. The home preset keeps homeToken and homeName as given and is
            // stored in neither preset dictionary.
            VirtualOnvifPTZConfiguration internalConfiguration = new VirtualOnvifPTZConfiguration()
            {
                configuration = new PTZConfiguration()
                {
                    Name = name,
                    token = token,
                    NodeToken = nodeToken,
                    DefaultAbsolutePantTiltPositionSpace = absolutePanTiltPositionUri,
                    DefaultAbsoluteZoomPositionSpace = absoluteZoomPositionUri,
                    DefaultRelativePanTiltTranslationSpace = relativePanTiltPositionUri,
                    DefaultRelativeZoomTranslationSpace = relativeZoomPositionUri,
                    DefaultContinuousPanTiltVelocitySpace = continuousPanTiltPositionUri,
                    DefaultContinuousZoomVelocitySpace = continuousZoomPositionUri,
                    DefaultPTZSpeed = new PTZSpeed()
                    {
                        PanTilt = new Vector2D() { space = speedPanTiltUri, x = panTiltSpeed, y = panTiltSpeed },
                        Zoom = new Vector1D() { space = speedZoomUri, x = zoomSpeed }
                    },
                    DefaultPTZTimeout = "PT10S",
                    PanTiltLimits = new PanTiltLimits()
                    {
                        Range = new Space2DDescription()
                        {
                            URI = absolutePanTiltPositionUri,
                            XRange = new FloatRange() { Max = 1, Min = -1 },
                            YRange = new FloatRange() { Max = 1, Min = -1 }
                        }
                    },
                    ZoomLimits = new ZoomLimits()
                    {
                        Range = new Space1DDescription()
                        {
                            URI = absoluteZoomPositionUri,
                            XRange = new FloatRange() { Max = 1, Min = -1 }
                        }
                    },
                    MoveRampSpecified = false,
                    PresetRampSpecified = false,
                    PresetTourRampSpecified = false,
                    UseCount = 0
                },
                configurationOptions = new List<PTZConfigurationOptions>(),
                status = new PTZStatus()
                {
                    Error = "",
                    MoveStatus = new PTZMoveStatus()
                    {
                        PanTiltSpecified = false,
                        ZoomSpecified = false
                    },
                    Position = new PTZVector()
                    {
                        PanTilt = new Vector2D() { space = absolutePanTiltPositionUri, x = 0.0f, y = 0.0f },
                        Zoom = new Vector1D() { space = absoluteZoomPositionUri, x = 0.0f }
                    },
                    UtcTime = System.DateTime.UtcNow
                },

                userPresets = new Dictionary<string, PTZPreset>(),
                systemPresets = new Dictionary<string, PTZPreset>(),
                home = new PTZPreset()
                {
                    token = homeToken,
                    Name = homeName
                },
                auxiliaryData = new List<string>(),
                presetTours = new Dictionary<string, PresetTour>()
            };

            // There is exactly one options entry, and its timeout range of 5 to 30 seconds
            // contains the default of 10 seconds.
            internalConfiguration.configurationOptions.Add(new PTZConfigurationOptions()
            {
                Spaces = defaultSupportedSpaces,
                PTZTimeout = new DurationRange()
                {
                    Max = "PT30S",
                    Min = "PT5S"
                }
            });

            // The configuration is added only after its options entry exists, so nothing resolved
            // through this dictionary lacks options. A token already present throws
            // ArgumentException.
            configurations.Add(token, internalConfiguration );

            // The returned token is what VirtualOnvifMedia.createProfile and addProfile expect as
            // their PTZ configuration token.
            return token;
        }

        /// <summary>
        /// Unknown configuration or preset tokens are ignored without error.
        /// </summary>
        public void removeSystemPreset(string configurationToken, string token)
        {
            VirtualOnvifPTZConfiguration config;
            if (configurations.TryGetValue(configurationToken, out config))
            {
                config.systemPresets.Remove(token);
            }
        }
        /// <summary>
        /// Clearing touches only system presets; user presets and home stay as they are.
        /// </summary>
        public void clearSystemPresets(string configurationToken)
        {
            VirtualOnvifPTZConfiguration config;
            if (configurations.TryGetValue(configurationToken, out config))
            {
                config.systemPresets.Clear();
            }
        }

        /// <summary>
        /// System presets are not limited by nMaxPresets, and an unknown configuration token adds
        /// nothing without reporting it.
        /// </summary>
        public void addSystemPreset(string configurationToken, string token, string name)
        {
            VirtualOnvifPTZConfiguration config;
            if (configurations.TryGetValue(configurationToken, out config))
            {
                // A duplicate preset token throws ArgumentException from Dictionary.Add.
                config.systemPresets.Add(token, new PTZPreset() { Name = name, token = token });
            }
        }

        /// <summary>
        /// Removing a user preset frees a slot under nMaxPresets for this configuration only.
        /// </summary>
        public void removeUserPreset(string configurationToken, string token)
        {
            VirtualOnvifPTZConfiguration config;
            if (configurations.TryGetValue(configurationToken, out config))
            {
                config.userPresets.Remove(token);
            }
        }
        /// <summary>
        /// After a clear the count is 0, so canAddUserPreset is true again whenever nMaxPresets is
        /// positive.
        /// </summary>
        public void clearUserPresets(string configurationToken)
        {
            VirtualOnvifPTZConfiguration config;
            if (configurations.TryGetValue(configurationToken, out config))
            {
                config.userPresets.Clear();
            }
        }

        /// <summary>
        /// Returns false when the configuration is unknown or the limit is reached. A duplicate
        /// token still throws ArgumentException.
        /// </summary>
        public bool addUserPreset(string configurationToken, string token, string name)
        {
            VirtualOnvifPTZConfiguration config;
            if (configurations.TryGetValue(configurationToken, out config))
            {
                // The lookup repeats inside canAddUserPreset. The limit is counted per
                // configuration, so each configuration can hold up to nMaxPresets user presets of
                // its own.
                if (canAddUserPreset(configurationToken))
                {
                    config.userPresets.Add(token, new PTZPreset() { Name = name, token = token });
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// With nMaxPresets at 0 or below this is false for every configuration, whatever its
        /// preset count.
        /// </summary>
        public bool canAddUserPreset(string configurationToken)
        {
            VirtualOnvifPTZConfiguration config;
            // With nMaxPresets = 3, a configuration holding 2 presets can take one more, and one
            // holding 3 cannot.
            return configurations.TryGetValue(configurationToken, out config) && config.userPresets.Count < nMaxPresets;
        }
        /// <summary>
        /// Lowering the limit below a configuration's current count removes no presets; it only
        /// blocks adding until the count falls below the new limit.
        /// </summary>
        public void setMaxUserPresets(int nMaxPresets)
        {
            this.nMaxPresets = nMaxPresets;
        }

        /// <summary>
        /// Each call builds a new list, but the PTZConfiguration objects in it are the stored ones,
        /// so editing one changes the stored state and any profile that points at it.
        /// </summary>
        public List<PTZConfiguration> getConfigurations()
        {
            return configurations.Values.Select(o => o.configuration).ToList();
        }


    }

    /// <summary>
    /// Per-configuration state. Home is a preset kept apart from the user and system preset
    /// dictionaries.
    /// </summary>
    public class VirtualOnvifPTZConfiguration
    {
        /// <summary>
        /// VirtualOnvifMedia.addProfile stores this same object in a profile's PTZConfiguration, so
        /// edits here show up in that profile.
        /// </summary>
        public PTZConfiguration configuration;
        public List<PTZConfigurationOptions> configurationOptions;
        /// <summary>
        /// Position and UtcTime are set once in addConfiguration; nothing in this class updates
        /// them later.
        /// </summary>
        public PTZStatus status;
        public Dictionary<string, PTZPreset> userPresets;
        public Dictionary<string, PTZPreset> systemPresets;
        public PTZPreset home;
        /// <summary>
        /// Starts empty, and no method of this class adds to it.
        /// </summary>
        public List<string> auxiliaryData;
        /// <summary>
        /// Starts empty, and no method of this class adds to or reads preset tours.
        /// </summary>
        public Dictionary<string, PresetTour> presetTours;
    }
}
