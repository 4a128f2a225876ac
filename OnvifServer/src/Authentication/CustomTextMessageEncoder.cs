/*
 * Turns WCF messages into text XML and back, using the media type and character set held by its
 * factory, and advertises both as one content type string. The buffered ReadMessage copies the
 * incoming bytes, returns the pooled buffer and defers to the stream overload. The buffered
 * WriteMessage writes to a memory stream through the stream overload, then copies the bytes into a
 * pooled buffer after the requested offset.
 */
using System;
using System.IO;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace OnvifServer.Authentication
{
    /// <summary>
    /// Text encoder for the media type and character set its factory holds.
    /// </summary>
    public class CustomTextMessageEncoder : MessageEncoder
    {
        private CustomTextMessageEncoderFactory factory;
        private XmlWriterSettings writerSettings;
        private string contentType;

        public CustomTextMessageEncoder(CustomTextMessageEncoderFactory factory)
        {
            this.factory = factory;
            this.writerSettings = new XmlWriterSettings();
            // Encoding.GetEncoding throws for an unknown character set name, so a bad CharSet
            // fails as soon as the factory builds this encoder.
            this.writerSettings.Encoding = Encoding.GetEncoding(factory.CharSet);
            // Example: media type application/soap+xml with CharSet utf-8 gives
            // "application/soap+xml; charset=utf-8". The charset part comes from the encoding's
            // HeaderName, not the raw CharSet text.
            this.contentType = string.Format("{0}; charset={1}", factory.MediaType, this.writerSettings.Encoding.HeaderName);
        }

        public override string ContentType
        {
            get { return this.contentType; }
        }

        public override string MediaType
        {
            get { return factory.MediaType; }
        }

        public override MessageVersion MessageVersion
        {
            get { return this.factory.MessageVersion; }
        }

        public override bool IsContentTypeSupported(string contentType)
        {
            // Also accepts any content type that starts with the media type in any casing, so a
            // differing charset parameter after it is not rejected.
            return base.IsContentTypeSupported(contentType) || contentType.StartsWith(factory.MediaType, StringComparison.OrdinalIgnoreCase);
        }

        public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
        {
            byte[] msgContents = new byte[buffer.Count];
            Array.Copy(buffer.Array, buffer.Offset, msgContents, 0, msgContents.Length);
            // The pooled buffer is returned only after the copy, so the message is read from
            // private memory the pool cannot hand out again.
            bufferManager.ReturnBuffer(buffer.Array);
            return ReadMessage(new MemoryStream(msgContents), int.MaxValue, contentType);
        }

        public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
        {
            XmlReader reader = XmlReader.Create(stream);
            return Message.CreateMessage(reader, maxSizeOfHeaders, this.MessageVersion);
        }

        public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
        {
            MemoryStream stream = new MemoryStream();
            WriteMessage(message, stream);
            // GetBuffer returns the stream's internal array, which may be longer than the data;
            // Position after writing gives the real length.
            byte[] messageBytes = stream.GetBuffer();
            int messageLength = (int)stream.Position;
            int totalLength = messageLength + messageOffset;
            // TakeBuffer may return an array longer than totalLength; the segment's offset and
            // count limit callers to the message bytes.
            byte[] totalBytes = bufferManager.TakeBuffer(totalLength);
            Array.Copy(messageBytes, 0, totalBytes, messageOffset, messageLength);
            return new ArraySegment<byte>(totalBytes, messageOffset, messageLength);
        }

        public override void WriteMessage(Message message, Stream stream)
        {
            XmlWriter writer = XmlWriter.Create(stream, this.writerSettings);
            message.WriteMessage(writer);
            // Closing the writer flushes its output into the stream, which the buffered overload
            // needs before it reads Position.
            writer.Close();
        }
    }
}
