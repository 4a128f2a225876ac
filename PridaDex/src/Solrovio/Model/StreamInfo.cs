/*
 * Holds one ONVIF media profile together with its stream URI and its rank in the sorted list.
 * Name, Width and Height are read from the profile on each access, and their setters do nothing.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using NLog;
using Microsoft.ServiceModel.Samples.CustomToken;
using PridaDex.ONVIF;

namespace Solrovio.Model {
    public class StreamInfo {
        public PridaDex.ONVIF.Profile ProfileProperty { get; set; }
        public String StreamURI { get; set; }
        public String Name {
            get { return this.ProfileProperty.Name; }
            private set { }
        }
        public int Width {
            // Reading this requires the profile to have a video encoder configuration, which the
            // H.264 filter in OnvifClient ensures.
            get { return this.ProfileProperty.VideoEncoderConfiguration.Resolution.Width; }
            private set { }
        }

        public int Height {
            get { return this.ProfileProperty.VideoEncoderConfiguration.Resolution.Height; }
            private set { }
        }

        public int Index { get; set; }
        public StreamInfo(PridaDex.ONVIF.Profile profile,String streamURI, int index) {
            this.ProfileProperty = profile;
            this.StreamURI = streamURI;
            this.Index = index;
        }
    }
}
