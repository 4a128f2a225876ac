/*
 * Command-line tool that reads a config file's version from AppConfig/VersionInfo/version and
 * upgrades the file to a requested target version. Main checks the arguments, the file, both
 * versions and the type, then passes a MigrationParams to the SCENE or SCFG step set. Migrate
 * applies the selected steps and stamps the target version. Main then backs up the original to
 * .old and overwrites the file, returning 1 for any rejected input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;

namespace ConfigMigration
{
    class Program
    {
        public enum FileType
        {
            SCENE,
            SCFG
        }

        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// SortedSet enumerates in the order of the default comparer for IMigration, and Migrate
        /// applies steps in that order; a step the comparer ranks equal to one already added is
        /// dropped.
        /// </summary>
        static SortedSet<Migration.IMigration> sceneMigrations = new SortedSet<Migration.IMigration>()
        {
            // SCENE
            new Migration.Scene_1_2_0_1(),
            new Migration.Scene_1_2_0_2(),
            new Migration.Scene_1_2_0_5(),
            new Migration.Scene_1_2_1_7(),
            new Migration.Scene_1_2_1_22(),
            new Migration.Scene_1_4_0_61(),
        };

        static SortedSet<Migration.IMigration> scfgMigrations = new SortedSet<Migration.IMigration>()
        {
            new Migration.Scfg_1_2_0_1(),
        };

        static int Main(string[] args)
        {
            logger.Info("Starting migration tool");
            logger.Info("Args: {0}", String.Join(" ", args));

            Options options = new Options();
            CommandLine.Parser parser = new CommandLine.Parser();

            // Errors should be handled by cmd
            if (parser.ParseArguments(() => options, args).Tag != CommandLine.ParserResultType.Parsed)
            {
                logger.Error("Could not parse arguments", options.Open);
                return 1;
            }

            // There has to be one file specified
            if (options.Open.Count == 0)
            {
                logger.Error("A file has to be specified", options.Open);
                return 1;
            }

            string path = options.Open[0];

            // Check file exists
            if (!File.Exists(path))
            {
                logger.Error("File {0} not found", path);
                return 1;
            }

            Version targetVersion;
            Version currentVersion;
            FileType ft;

            try
            {
                targetVersion = new Version(options.Version);
            }
            catch (Exception Ex)
            {
                logger.Error("Version could not be parsed: {0}", Ex.Message);
                return 1;
            }

            if (!Enum.TryParse(options.Type, out ft))
            {
                logger.Error("Type {0} could not be parsed", options.Type);
                return 1;
            }

            XmlDocument xdoc = new XmlDocument();
            // A null resolver keeps loading from fetching external DTDs or entities.
            xdoc.XmlResolver = null;
            try
            {
                xdoc.Load(path);
            }
            catch(Exception Ex)
            {
                logger.Error("Could not load file {0}: {1}", path, Ex.Message);
            }

            XmlNode versionNode = xdoc.SelectSingleNode("AppConfig/VersionInfo/version");

            if (versionNode == null) {
                logger.Error("Could not find version info in file {0}", path);
                return 1;
            }

            string version = versionNode.InnerText;

            try
            {
                currentVersion = new Version(version);
            }
            catch
            {
                logger.Error("File {0} does not contain version information", path);
                return 1;
            }

            // version check
            if (targetVersion < currentVersion)
            {
                logger.Error("Target version {0} is lower than current version {1}", targetVersion, currentVersion);
                return 1;
            }

            // Equal versions end with success, leave the file unchanged and write no .old backup.
            if (targetVersion == currentVersion)
            {
                logger.Info("Target version {0} is same than current version {1}, no migration needed", targetVersion, currentVersion);
                return 0;
            }

            Migration.MigrationParams par = new Migration.MigrationParams(xdoc, currentVersion, targetVersion);

            switch (ft)
            {
                case FileType.SCENE:
                    MigrateScene(par);
                    break;

                case FileType.SCFG:
                    MigrateScfg(par);
                    break;
            }

            // Save backup of previous config
            File.Copy(path, path + ".old", true);
            // The .old copy is taken from the untouched file on disk and overwrites any earlier
            // backup; par.xml is saved rather than xdoc because a step may have replaced the
            // document.
            par.xml.Save(path);

            return 0;
        }

        static void MigrateScene(Migration.MigrationParams par)
        {
            Migrate(sceneMigrations, par);
        }


        static void MigrateScfg(Migration.MigrationParams par)
        {
            Migrate(scfgMigrations, par);
        }


        static void Migrate(SortedSet<Migration.IMigration> set, Migration.MigrationParams par)
        {
            // Select migrations which must be applied
            var migrations = set.Where(delegate (Migration.IMigration x) {
                return x.version <= par.targetVersion && x.version > par.currentVersion;
            });

            if (migrations.Count() == 0)
            {
                logger.Info("Migration set is empty for {0} to {1}", par.currentVersion, par.targetVersion);
            }

            // Apply selected migrations, taking in account "par.xml" is changed by preceeding migration (we cannot do like "foreach (var migration in migrations) migration.Migrate(ref xml)")
            foreach (var migration in migrations)
            {
                // Passing the field by ref lets Scene_1_4_0_61 swap in a rebuilt document, which
                // the next step and the final save then pick up.
                migration.Migrate(ref par.xml);
            }

            var versionNode = par.xml.SelectSingleNode("AppConfig/VersionInfo/version");
            // The target is written even when the last step applied wrote a lower version.
            versionNode.InnerText = par.targetVersion.ToString();

            logger.Info("Migration successfull from {0} to {1}", par.currentVersion, par.targetVersion);
        }
    }
}
