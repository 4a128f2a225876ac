/*
 * A mutable value type that pairs a 2D position relative to a camera with that camera's ID and a
 * text.
 */
using System.Windows;

namespace PridaDex.View.CameraSetupTab
{
    public struct TagToItemRelation
    {
        public Point PositionTagRelativeToCamera
        {
            get;
            set;
        }

        public string CameraID
        { 
            get;
            set;
        }

        public string TagText
        {
            get;
            set;
        }
    }
}
