/*
 * Geometry and RTSP URL helpers. BoundingBox keeps a box as two corner points, derives width,
 * height and centroid from them, and can store an origin-shifted copy in its norm points.
 * CameraUtils parses RTSP URLs by plain string splitting. getCleanRTSP strips credentials and
 * port, which the media model relies on when hashing identifiers; getIPFromARTSP extracts the host
 * part.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace Solrovio.Helper
{
    /// <summary>
    /// The corners are System.Windows.Point structs held in fields, which is what lets normalize
    /// and the setters assign X and Y in place.
    /// </summary>
    public class BoundingBox
    {
        [XmlIgnore]
        public Point topLeft;
        [XmlIgnore]
        public Point normTopLeft;
        [XmlIgnore]
        public Point bottomRight;
        [XmlIgnore]
        public Point normBottomRight;
        [XmlElement("Width")]
        double m_width;
        [XmlElement("Height")]
        double m_height;

        public BoundingBox()
        {
            topLeft = new Point(0, 0);
            bottomRight = new Point(0, 0);
            normTopLeft = new Point(0, 0);
            normBottomRight = new Point(0, 0);
        }

        /// <summary>
        /// Arguments come as top, left, bottom, right while Point takes (X, Y), so BoundingBox(5,
        /// 10, 25, 40) gives topLeft (10, 5), bottomRight (40, 25), Width 30 and Height 20.
        /// </summary>
        public BoundingBox(double top, double left, double bottom, double right)
        {
            topLeft = new Point(left, top);
            bottomRight = new Point(right, bottom);
            normTopLeft = new Point(0, 0);
            normBottomRight = new Point(0, 0);
        }

        /// <summary>
        /// Moves the box to the origin in the norm corners: topLeft (10, 5) and bottomRight (40,
        /// 25) give normBottomRight (30, 20). Later corner changes show up only after another call.
        /// </summary>
        public void normalize()
        {
            normBottomRight.X = bottomRight.X - topLeft.X;
            normBottomRight.Y = bottomRight.Y - topLeft.Y;
            normTopLeft.X = 0;
            normTopLeft.Y = 0;
        }

        /// <summary>
        /// The getter reads the corners, so m_width holds only the last assigned value and is never
        /// read back.
        /// </summary>
        public double Width
        {
            get
            {
                return bottomRight.X - topLeft.X;
            }
            // Setting Width moves bottomRight.X to topLeft.X plus the value.
            set
            {
                bottomRight.X = topLeft.X + value;
                m_width = value;
            }
        }

        public double Height
        {
            get
            {
                // bottomRight.Y minus topLeft.Y, the same sign as Width.
                return bottomRight.Y - topLeft.Y;
            }
            set
            {
                bottomRight.Y = topLeft.Y + value;
                m_height = value;
            }
        }

        /// <summary>
        /// Midpoint of the two corners via Vector arithmetic: (10, 5) and (40, 25) give (25, 15).
        /// </summary>
        public Point GetCentroid()
        {
            return (Point)(((Vector)topLeft + (Vector)bottomRight) / 2);            
        }
    }

    public static class CameraUtils
    {
        static public string getCleanRTSP(string rtsp)
        {
            string cleanedRTSP = "";

            // Regex.Split always returns at least one element, so the outer length checks always
            // pass, and a null rtsp throws ArgumentNullException. Input without "://" comes back
            // followed by "://", and input with more than one "://" yields only the scheme and
            // "://".
            string[] splitList = System.Text.RegularExpressions.Regex.Split(rtsp, "://");

            if (splitList.Length > 0)
            {
                cleanedRTSP += splitList[0] + "://";

                if (splitList.Length == 2)
                {
                    string[] userSplit = System.Text.RegularExpressions.Regex.Split(splitList[1], "@");

                    if (userSplit.Length > 0)
                    {
                        // With no colon, ipSplit[0] is the host plus its path and is kept whole.
                        // With more than one colon, only the text before the first one is kept and
                        // the path is dropped.
                        string[] ipSplit = System.Text.RegularExpressions.Regex.Split(userSplit[userSplit.Length - 1], ":");

                        if (ipSplit.Length > 0)
                        {
                            cleanedRTSP += ipSplit[0];

                            if (ipSplit.Length == 2)
                            {
                                string[] portSplit = System.Text.RegularExpressions.Regex.Split(ipSplit[1], @"/");

                                if (portSplit.Length > 1)
                                {
                                    cleanedRTSP += "/" + string.Join("/", portSplit, 1, portSplit.Length - 1);
                                }
                            }
                        }
                    }
                }
            }

            return cleanedRTSP;
        }

        static public string getIPFromARTSP(string rtsp)
        {
            string ip = @"127.0.0.1";

            if (rtsp.Length > 7)
            {
                ip = rtsp.Substring(7);
                // Credentials end at the last "@", as in getCleanRTSP.
                ip = ip.Substring(ip.LastIndexOf("@") + 1);
                int portIndex = ip.IndexOf(":");
                int slashIndex = ip.IndexOf(@"/");
                // Cuts at whichever of ':' and '/' comes first. If neither is found the index
                // stays -1, and the whole remainder is returned.
                int cutIndex = 0;
                if (portIndex == -1)
                {
                    cutIndex = slashIndex;
                }
                else if (slashIndex == -1)
                {
                    cutIndex = portIndex;
                }
                else
                {
                    cutIndex = Math.Min(slashIndex, portIndex);
                }
                if (cutIndex >= 0)
                {
                    ip = ip.Substring(0, cutIndex);
                }
            }

            return ip;
        }
    }
}
