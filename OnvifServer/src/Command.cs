/*
 * Defines commands that each apply one group of settings to a Server when Execute is called. Each
 * subclass holds its values in public fields, some named for XML serialization, and either copies
 * them into a ManagedClasses object or passes them straight to one Server method.
 * SetCameraParametersCommand also maps a coding string onto the CameraParams enum.
 */
using OnvifServer.ManagedClasses;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using NLog;


namespace OnvifServer.src
{
    /// <summary>
    /// A caller fills in a subclass and then calls Execute with the target server; Execute does not
    /// change the command's own fields.
    /// </summary>
    public abstract class Command
    {        
        public abstract void Execute(Server server);        
    }

    //---------------------------------------------------------

    public class StartOnvifCommand : Command
    {
        public override void Execute(Server server)
        {
            server.open();
        }
    }

    public class StopOnvifCommand : Command
    {
        public override void Execute(Server server)
        {
            server.close();
        }
    }


    public class SetCameraParametersCommand : Command
    {
        public int width;
        public int height;
        public int frameRate;
        public int govLength;
        public int bitrateLimit;
        /// <summary>
        /// Any value other than "MPEG4", null included, selects H264. XmlSerializer reads only
        /// properties that have a getter too.
        /// </summary>
        public string coding
        {
            // Returns the enum name, so a stored "MPEG4" reads back as "MPEG4" and anything else
            // reads back as "H264".
            get { return Coding.ToString(); }
            set 
            { 
                if ("H264".Equals(value))
                { 
                    Coding = CameraParams.CODING.H264; 
                }
                else if ("MPEG4".Equals(value))
                { 
                    Coding = CameraParams.CODING.MPEG4; 
                }
                else
                { 
                    // Matching is exact and case-sensitive, so "mpeg4" or "MJPEG" also end up here
                    // as H264.
                    Coding = CameraParams.CODING.H264; 
                }
            }                                
        }
        /// <summary>
        /// Defaults to H264, the enum's first member, so a command that is never given a coding
        /// still sends H264.
        /// </summary>
        private CameraParams.CODING Coding;
        public override void Execute(Server server)
        {
            CameraParams camParams = new CameraParams();
            camParams.bitrateLimit = bitrateLimit;
            // Overwrites the H264 that the CameraParams constructor set with the value chosen by
            // the coding setter.
            camParams.codingType = Coding;
            camParams.frameRate = frameRate;
            camParams.govLength = govLength;
            camParams.height = height;
            camParams.width = width;
            server.setCameraParams(camParams);
        }
    }


    public class SetUserPresetsCommand : Command
    {
        
        [XmlElement(ElementName = "nMaxPresets")]
        public int nMaxPresets;        
        
        /// <summary>
        /// Each preset is its own repeated "preset" element with no wrapper element; the list
        /// starts empty, so Execute passes null only if a caller assigns null.
        /// </summary>
        [XmlElement(ElementName = "preset")]
        public List<PTZPreset> presets = new List<PTZPreset>();        
       
        public override void Execute(Server server)
        {            
            // The limit is passed along with the list, and this class does not check the list's
            // size against it.
            server.setUserPresets(presets, nMaxPresets);            
        }
    }




    public class SetSystemPresetsCommand : Command
    {
       
        [XmlElement(ElementName = "preset")]
        public List<PTZPreset> presets = new List<PTZPreset>();

        public override void Execute(Server server)
        {
            server.setSystemPresets(presets);
        }
    }

    public class SetPresetTokenCommand : Command
    {
        public string token;       

        public override void Execute(Server server)
        {
            server.setPresetToken(token);
        }
    }

    public class SetOnvifParamsCommand : Command
    {
        public int onvifPort;
        public int videoStreamingPort;
        public int userSelectedNetworkInterface;       
        public string streamingIp;        
        public string cameraName;
        public string username;
        public string password;
        public string iv;
               
        public override void Execute(Server server)
        {
            // streamType is not copied, so it stays null in the object handed to the server.
            OnvifParams onvifParams = new OnvifParams();
            onvifParams.cameraName = cameraName;
            onvifParams.iv = iv;
            onvifParams.onvifPort = onvifPort;
            onvifParams.password = password;
            onvifParams.streamingIp = streamingIp;
            onvifParams.username = username;
            onvifParams.userSelectedNetworkInterface = userSelectedNetworkInterface;
            onvifParams.videoStreamingPort = videoStreamingPort;

            server.setOnvifParams(onvifParams);            
        }
    }
}
