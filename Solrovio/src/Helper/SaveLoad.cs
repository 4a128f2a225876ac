/*
 * Reads and writes XML configuration objects with XmlSerializer, and serialises any object to a
 * compact XML string. loadConfiguration and saveConfiguration both hold one static SharedMutex,
 * built under a fixed name, for the whole file access, with the unlock in a finally so no
 * exception leaves it held. Saving first creates the target's directory if needed, and can rename
 * the root element for a given type. TryGetElement and the obsolete ReadFromXml serve hand-written
 * XmlReader parsing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using NLog;
using System.Windows;
using System.Windows.Forms;

namespace Solrovio.Helper {
    public static class SaveLoad {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static SharedMutex mutex = new SharedMutex("ZenvaLia_FileMutex");


        /// <summary>
        /// Returns the text of the next element with this name; a missing, misnamed or non-text
        /// element is logged as a warning and yields defaultValue instead of an exception.
        /// </summary>
        public static string TryGetElement(XmlReader reader, string name, string defaultValue) {
            try {
                return reader.ReadElementString(name);
            } catch (System.Exception e) {
                logger.Warn("Caught exception trying to deserialize {0}, default to {1}. Exception: {2}",
                    name, defaultValue, e.ToString());
                return defaultValue;
            }
        }

        /// <summary>
        /// Deserializes into element. Any exception, including from opening the file, is rethrown
        /// after the mutex is unlocked.
        /// </summary>
        public static void loadConfiguration<T>(string filename, out T element) {
            mutex.Lock();
            try {
                logger.Info("Loading configuration from {0}", filename);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                FileStream file = new FileStream(filename, FileMode.Open);
                try {
                    // XmlSerializer reports malformed XML or type mismatches as
                    // InvalidOperationException; the file is closed before the rethrow so its
                    // handle is released before the caller sees the error.
                    element = (T) xmlSerializer.Deserialize(file);
                } catch (InvalidOperationException e) {
                    logger.Error("Could not deserialize file. Exception: {0}", e.ToString());
                    file.Close();
                    throw e;
                }

                file.Close();
            } finally {
                mutex.Unlock();
            }
        }

        /// <summary>
        /// Called only from saveConfiguration, before the mutex is taken; an existing directory is
        /// left alone.
        /// </summary>
        private static void makeDirectories(string filename) {
            string dirname = Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname)) {
                logger.Info("Creating directory: {0}", dirname);
                Directory.CreateDirectory(dirname);
            }
        }

        public static string ObjectToXmlString(object _object) {
            String XmlizedString = string.Empty;

            XmlWriterSettings settings = new XmlWriterSettings();
            // No indentation, newlines or XML declaration, so the result is one line, e.g.
            // <Arc><start>1</start><end>2</end></Arc> for an Arc from 1 to 2.
            settings.Indent = false;
            settings.OmitXmlDeclaration = true;
            settings.NewLineChars = string.Empty;
            settings.NewLineHandling = NewLineHandling.None;
            
            using (StringWriter stringWriter = new StringWriter()) {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings)) {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops the serializer from
                    // adding its default xsi and xsd namespace declarations to the root element.
                    ns.Add(string.Empty, string.Empty);

                    XmlSerializer xs = new XmlSerializer(_object.GetType());
                    xs.Serialize(xmlWriter, _object, ns);
                    // Serialize flushes the XmlWriter, so the StringWriter already holds the full
                    // document at this point.
                    XmlizedString = stringWriter.ToString();
                    xmlWriter.Close();
                }
                stringWriter.Close();
            }
            return XmlizedString;
        }

        public static void saveConfiguration<T>(T element, string filename, string nodeName = "") {
            logger.Info("Saving ({0}) configuration file to {1}", nodeName, filename);
            makeDirectories(filename);

            mutex.Lock();
            try {
                // An exception in the override branch reaches the caller, after the file is closed
                // and the mutex unlocked.
                if (nodeName != "") {
                    // Overriding XmlRoot for T renames only the root element, e.g. nodeName
                    // "Stitcher" writes <Stitcher> in place of the root name T would give itself.
                    XmlAttributes attribs = new XmlAttributes();
                    XmlRootAttribute root = new XmlRootAttribute(nodeName);
                    attribs.XmlRoot = root;
                    XmlAttributeOverrides xOver = new XmlAttributeOverrides();
                    xOver.Add(typeof(T), attribs);
                    XmlSerializer xmlserial = new XmlSerializer(typeof(T), xOver);
                    using (StreamWriter file = new StreamWriter(filename)) {
                        xmlserial.Serialize(file, element);
                        file.Close();
                    }
                } else {
                    // In this branch every exception, access denied included, is logged and not
                    // rethrown, so the caller gets no sign that the save failed.
                    try {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                        using (StreamWriter file = new StreamWriter(filename)) {
                            xmlSerializer.Serialize(file, element);
                            file.Close();
                        }
                    } catch (UnauthorizedAccessException e) {
                        logger.Error(e, "File ({0}) was created with higher permissions than this program can execute", filename);
                    } catch (Exception e) {
                        logger.Error(e, "Exception while saving file ({0})", filename);
                    }
                }
            } finally {
                mutex.Unlock();
            }
        }

        /// <summary>
        /// The true flag turns every call into a compile error.
        /// </summary>
        [Obsolete("Reading manually from Xml is deprecated, stick to automatic xml parsing", true)]
        internal static void ReadFromXml(XmlReader reader, System.Action switchStatement) {
            reader.MoveToContent();
            if (reader.IsEmptyElement) {
                reader.Read();
                return;
            }
            // Steps past the start tag, then hands each child start element to switchStatement,
            // which must consume it or the loop sees it again; the parent's end tag is consumed
            // before returning.
            reader.Read();
            while (!reader.EOF) {
                if (reader.IsStartElement()) {
                    switchStatement();
                } else {
                    reader.ReadEndElement();
                    return;
                }
            }
        }
    }
}
