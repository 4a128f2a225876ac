using ConfigMigration.Migration;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using BVS = Solrovio.Model;

namespace ConfigMigration.Migration
{
    /// <summary>
    /// Carries the document and the version window for one run; xml is a field rather than a
    /// property so that it can be passed by ref, letting a step swap in a new document that the
    /// caller later saves.
    /// </summary>
    public class MigrationParams
    {
        public XmlDocument xml;
        public Version currentVersion;
        public Version targetVersion;
        
        public MigrationParams(XmlDocument xml, Version currentVersion, Version targetVersion)
        {
            this.xml = xml;
            this.targetVersion = targetVersion;
            this.currentVersion = currentVersion;
        }
    }

    class Scene_1_2_1_22 : IMigration
    {
        /// <summary>
        /// The version given to the base is what the runner compares against the current and target
        /// versions, and what Migrate writes into the file.
        /// </summary>
        public Scene_1_2_1_22() : base(new Version(1, 2, 1, 22)) { }

        public override void Migrate(ref XmlDocument xml)
        {
            var versionNode = xml.SelectSingleNode("AppConfig/VersionInfo/version");
            // The runner has already checked that this node exists in the loaded document before
            // any step runs.
            versionNode.InnerText = version.ToString();
        }
    }

    class Scene_1_2_1_7 : IMigration
    {
        public Scene_1_2_1_7() : base(new Version(1, 2, 1, 7)) { }

        public override void Migrate(ref XmlDocument xml)
        {
            var versionNode = xml.SelectSingleNode("AppConfig/VersionInfo/version");
            versionNode.InnerText = version.ToString();
        }
    }

    class Scene_1_2_0_5 : IMigration
    {
        public Scene_1_2_0_5() : base(new Version(1, 2, 0, 5)) { }

        public override void Migrate(ref XmlDocument xml)
        {
            var versionNode = xml.SelectSingleNode("AppConfig/VersionInfo/version");
            versionNode.InnerText = version.ToString();
        }
    }

    class Scene_1_2_0_2 : IMigration
    {
        public Scene_1_2_0_2() : base(new Version(1, 2, 0, 2)) { }

        public override void Migrate(ref XmlDocument xml)
        {
            var versionNode = xml.SelectSingleNode("AppConfig/VersionInfo/version");
            versionNode.InnerText = version.ToString();
        }
    }


    class Scene_1_2_0_1 : IMigration
    {
        public Scene_1_2_0_1() : base(new Version(1, 2, 0, 1)) { }

        public override void Migrate(ref XmlDocument xml)
        {
            // no content change because previous tool version didn't work correctly
        }
    }


    class Scene_1_4_0_61 : IMigration
    {
        public Scene_1_4_0_61() : base(new Version(1, 4, 0, 61)) { }

        public override void Migrate(ref XmlDocument xml)
        {
            var versionNode = xml.SelectSingleNode("AppConfig/VersionInfo/version");
            versionNode.InnerText = version.ToString();

            BVS.BVSConfig vcfg = null;

            XmlSerializer serializer = new XmlSerializer(typeof(BVS.BVSConfig));
            // Reads the in-memory document rather than the file, so the model sees the version
            // written just above.
            using (XmlReader input = new XmlNodeReader(xml))
            {
                vcfg = (BVS.BVSConfig)serializer.Deserialize(input);
                if (vcfg != null)
                {
                    // Only a non-NVENC encoder is converted; when it is already ENC_NVENC, or
                    // deserialization gives null, the document keeps only the version update.
                    if (vcfg.bvsModel.streamer.streamer.encoder.type != "ENC_NVENC")
                    {
                        var old = vcfg.bvsModel.streamer.streamer.encoder.encoder;

                        // The five shared settings are read out first, because once the encoder
                        // object is replaced the old one is no longer reachable from the model.
                        var encW       = old.encoderWidth;
                        var encH       = old.encoderHeight;
                        var fps        = old.frameRate;
                        var gop        = old.gopSize;
                        var targetrate = old.targetBitrate;

                        vcfg.bvsModel.streamer.streamer.encoder.type = "ENC_NVENC";
                        vcfg.bvsModel.streamer.streamer.encoder.encoder = new BVS.ENC_NVENC();
                        vcfg.bvsModel.streamer.streamer.encoder.encoder.encoderWidth  = encW;
                        vcfg.bvsModel.streamer.streamer.encoder.encoder.encoderHeight = encH;
                        vcfg.bvsModel.streamer.streamer.encoder.encoder.frameRate     = fps;
                        vcfg.bvsModel.streamer.streamer.encoder.encoder.gopSize       = gop;
                        vcfg.bvsModel.streamer.streamer.encoder.encoder.targetBitrate = targetrate;

                        // every one needs this when serialize AppConfig node (the root name needs to be kept the same but doesn't look like here when "input" is a XmlReader),
                        // otherwise Xml root node will be named BVSConfig instead of AppConfig :
                        // "Attribute 'xmlns' cannot be serialized because it conflicts with a special attribute used by the XmlSerializer."
                        // https://docs.microsoft.com/fr-fr/dotnet/api/system.xml.serialization.xmlattributeoverrides?view=netframework-4.7.2
                        XmlAttributes attrs = new XmlAttributes();
                        attrs.XmlRoot = new XmlRootAttribute("AppConfig");

                        XmlAttributeOverrides xOver = new XmlAttributeOverrides();
                        xOver.Add(typeof(BVS.BVSConfig), attrs);
                        // A second serializer is needed because attribute overrides can only be
                        // supplied when a serializer is constructed.
                        XmlSerializer serializer2 = new XmlSerializer(typeof(BVS.BVSConfig), xOver);

                        XmlDocument doc = null;
                        using (var ms = new MemoryStream())
                        {
                            serializer2.Serialize(ms, vcfg);
                            ms.Position = 0;
                            var settings = new XmlReaderSettings();
                            // Whitespace-only text in the serialized output is skipped, so it does
                            // not become nodes in the rebuilt document.
                            settings.IgnoreWhitespace = true;
                            using (XmlReader reader = XmlReader.Create(ms, settings))
                            {
                                doc = new XmlDocument();
                                doc.Load(reader);
                            }
                            // Replaces the caller's document through the ref parameter, so later
                            // steps and the final save work on this rebuilt tree.
                            xml = doc;
                        }
                    }
                }
            }
        }
    }
}
