using System;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    // ---- PTZ service (tptz) capabilities
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver20/ptz/wsdl")]
    public partial class Capabilities
    {
        /// <summary>
        /// XmlSerializer writes an attribute that has a matching XxxSpecified property only while
        /// that flag is true, so setting EFlip alone sends nothing. The same holds for every
        /// Specified pair in this file.
        /// </summary>
        [XmlAttribute] public bool EFlip { get; set; }
        [XmlIgnore] public bool EFlipSpecified { get; set; }
        [XmlAttribute] public bool Reverse { get; set; }
        [XmlIgnore] public bool ReverseSpecified { get; set; }
        [XmlAttribute] public bool GetCompatibleConfigurations { get; set; }
        [XmlIgnore] public bool GetCompatibleConfigurationsSpecified { get; set; }
        [XmlAttribute] public bool MoveStatus { get; set; }
        [XmlIgnore] public bool MoveStatusSpecified { get; set; }
        [XmlAttribute] public bool StatusPosition { get; set; }
        [XmlIgnore] public bool StatusPositionSpecified { get; set; }
    }

    // ---- nodes, spaces and configurations (tt)
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZNode : DeviceEntity
    {
        /// <summary>
        /// Once one member of a type has an Order, XmlSerializer requires it on every element
        /// member. The numbers fix the schema's element sequence, so a new element takes the next
        /// free number rather than a reordering.
        /// </summary>
        [XmlElement(Order=0)] public string Name { get; set; }
        [XmlElement(Order=1)] public PTZSpaces SupportedPTZSpaces { get; set; }
        /// <summary>
        /// These two have no Specified flag, so they are always written, 0 and false included.
        /// </summary>
        [XmlElement(Order=2)] public int MaximumNumberOfPresets { get; set; }
        [XmlElement(Order=3)] public bool HomeSupported { get; set; }
        [XmlAttribute] public bool FixedHomePosition { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZSpaces
    {
        /// <summary>
        /// Each array entry becomes one repeated element of this name with no wrapper; a null array
        /// writes none.
        /// </summary>
        [XmlElement("AbsolutePanTiltPositionSpace", Order=0)] public Space2DDescription[] AbsolutePanTiltPositionSpace { get; set; }
        [XmlElement("AbsoluteZoomPositionSpace", Order=1)] public Space1DDescription[] AbsoluteZoomPositionSpace { get; set; }
        [XmlElement("RelativePanTiltTranslationSpace", Order=2)] public Space2DDescription[] RelativePanTiltTranslationSpace { get; set; }
        [XmlElement("RelativeZoomTranslationSpace", Order=3)] public Space1DDescription[] RelativeZoomTranslationSpace { get; set; }
        [XmlElement("ContinuousPanTiltVelocitySpace", Order=4)] public Space2DDescription[] ContinuousPanTiltVelocitySpace { get; set; }
        [XmlElement("ContinuousZoomVelocitySpace", Order=5)] public Space1DDescription[] ContinuousZoomVelocitySpace { get; set; }
        [XmlElement("PanTiltSpeedSpace", Order=6)] public Space1DDescription[] PanTiltSpeedSpace { get; set; }
        [XmlElement("ZoomSpeedSpace", Order=7)] public Space1DDescription[] ZoomSpeedSpace { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Space2DDescription
    {
        [XmlElement(DataType="anyURI", Order=0)] public string URI { get; set; }
        [XmlElement(Order=1)] public FloatRange XRange { get; set; }
        [XmlElement(Order=2)] public FloatRange YRange { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Space1DDescription
    {
        [XmlElement(DataType="anyURI", Order=0)] public string URI { get; set; }
        [XmlElement(Order=1)] public FloatRange XRange { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZConfiguration : ConfigurationEntity
    {
        [XmlElement(Order=0)] public string NodeToken { get; set; }
        /// <summary>
        /// The element name is taken from the property name, so renaming this property changes the
        /// XML element as well.
        /// </summary>
        [XmlElement(DataType="anyURI", Order=1)] public string DefaultAbsolutePantTiltPositionSpace { get; set; }
        [XmlElement(DataType="anyURI", Order=2)] public string DefaultAbsoluteZoomPositionSpace { get; set; }
        [XmlElement(DataType="anyURI", Order=3)] public string DefaultRelativePanTiltTranslationSpace { get; set; }
        [XmlElement(DataType="anyURI", Order=4)] public string DefaultRelativeZoomTranslationSpace { get; set; }
        [XmlElement(DataType="anyURI", Order=5)] public string DefaultContinuousPanTiltVelocitySpace { get; set; }
        [XmlElement(DataType="anyURI", Order=6)] public string DefaultContinuousZoomVelocitySpace { get; set; }
        [XmlElement(Order=7)] public PTZSpeed DefaultPTZSpeed { get; set; }
        /// <summary>
        /// Kept as text: the value must already be an xs:duration string such as "PT10S" for ten
        /// seconds, because nothing here converts it.
        /// </summary>
        [XmlElement(DataType="duration", Order=8)] public string DefaultPTZTimeout { get; set; }
        [XmlElement(Order=9)] public PanTiltLimits PanTiltLimits { get; set; }
        [XmlElement(Order=10)] public ZoomLimits ZoomLimits { get; set; }
        /// <summary>
        /// Ramp attributes go out only when their Specified flag is set.
        /// </summary>
        [XmlAttribute] public int MoveRamp { get; set; }
        [XmlIgnore] public bool MoveRampSpecified { get; set; }
        [XmlAttribute] public int PresetRamp { get; set; }
        [XmlIgnore] public bool PresetRampSpecified { get; set; }
        [XmlAttribute] public int PresetTourRamp { get; set; }
        [XmlIgnore] public bool PresetTourRampSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PanTiltLimits
    {
        [XmlElement(Order=0)] public Space2DDescription Range { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class ZoomLimits
    {
        [XmlElement(Order=0)] public Space1DDescription Range { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZConfigurationOptions
    {
        [XmlElement(Order=0)] public PTZSpaces Spaces { get; set; }
        [XmlElement(Order=1)] public DurationRange PTZTimeout { get; set; }
    }

    // ---- positions, speeds and status
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Vector2D
    {
        /// <summary>
        /// Coordinates are always written, 0 included; a null space leaves the attribute out.
        /// </summary>
        [XmlAttribute] public float x { get; set; }
        [XmlAttribute] public float y { get; set; }
        [XmlAttribute(DataType="anyURI")] public string space { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Vector1D
    {
        [XmlAttribute] public float x { get; set; }
        [XmlAttribute(DataType="anyURI")] public string space { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZSpeed
    {
        [XmlElement(Order=0)] public Vector2D PanTilt { get; set; }
        [XmlElement(Order=1)] public Vector1D Zoom { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZVector
    {
        [XmlElement(Order=0)] public Vector2D PanTilt { get; set; }
        [XmlElement(Order=1)] public Vector1D Zoom { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZStatus
    {
        [XmlElement(Order=0)] public PTZVector Position { get; set; }
        [XmlElement(Order=1)] public PTZMoveStatus MoveStatus { get; set; }
        [XmlElement(Order=2)] public string Error { get; set; }
        /// <summary>
        /// Not optional, so always written. XmlSerializer follows DateTime.Kind, so only a Utc
        /// value is written with the Z suffix.
        /// </summary>
        [XmlElement(Order=3)] public System.DateTime UtcTime { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZMoveStatus
    {
        /// <summary>
        /// Each status element is written only while its Specified flag is set.
        /// </summary>
        [XmlElement(Order=0)] public MoveStatus PanTilt { get; set; }
        [XmlIgnore] public bool PanTiltSpecified { get; set; }
        [XmlElement(Order=1)] public MoveStatus Zoom { get; set; }
        [XmlIgnore] public bool ZoomSpecified { get; set; }
    }

    // ---- presets and tours
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZPreset
    {
        [XmlElement(Order=0)] public string Name { get; set; }
        [XmlAttribute] public string token { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PresetTour { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZPresetTourOptions { }
}
