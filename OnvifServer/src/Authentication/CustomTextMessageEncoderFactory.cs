/*
 * Holds the media type, character set and message version, and builds a single
 * CustomTextMessageEncoder from them at construction; every read of Encoder returns that one
 * instance.
 */
using System.ServiceModel.Channels;

namespace OnvifServer.Authentication
{
    public class CustomTextMessageEncoderFactory : MessageEncoderFactory
    {
        private MessageEncoder encoder;
        private MessageVersion version;
        private string mediaType;
        private string charSet;

        internal CustomTextMessageEncoderFactory(string mediaType, string charSet, MessageVersion version)
        {
            this.version = version;
            this.mediaType = mediaType;
            this.charSet = charSet;
            // The encoder reads MediaType and CharSet in its own constructor, so the three fields
            // must be assigned before this line.
            this.encoder = new CustomTextMessageEncoder(this);
        }

        public override MessageEncoder Encoder
        {
            get { return this.encoder; }
        }

        public override MessageVersion MessageVersion
        {
            get { return this.version; }
        }

        internal string MediaType
        {
            get { return this.mediaType; }
        }

        internal string CharSet
        {
            get { return this.charSet; }
        }
    }
}
