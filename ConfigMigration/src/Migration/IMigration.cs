/*
 * Abstract base for migrations that rewrite an XmlDocument, comparable by their Version so a
 * collection of them can be sorted.
 */
using System;
using System.Xml;

namespace ConfigMigration.Migration
{
    abstract class IMigration : IComparable<IMigration>
    {
        public Version version;
        /// <summary>
        /// Because the parameter is ref, an implementation can replace the caller's document with a
        /// new instance, not only edit it.
        /// </summary>
        public abstract void Migrate(ref XmlDocument xml);

        public int CompareTo(IMigration other)
        {
            return version.CompareTo(other.version);
        }

        protected IMigration(Version version)
        {
            this.version = version;
        }
    }
}
