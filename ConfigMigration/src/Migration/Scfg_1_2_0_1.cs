using ConfigMigration.Migration;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ConfigMigration.Migration
{
    class Scfg_1_2_0_1 : IMigration
    {
        public Scfg_1_2_0_1() : base(new Version(1, 2, 0, 1)) { }

        public override void Migrate(ref XmlDocument xml)
        {
            var versionNode = xml.SelectSingleNode("AppConfig/VersionInfo/version");
            versionNode.InnerText = version.ToString();
        }
    }
}
