using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using PridaDex.View.HelpersViews;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Holds each projector under a string key and each tag under its ID, with a separate list
    /// giving draw order; every key in a dictionary is expected to appear once in its order list.
    /// </summary>
    public class Scene
    {
        // purpose: object that encapsulates all nodes of the scene
        /// <summary>
        /// overall container for everything in the scene, each node has a parent
        /// each node stores span, coordinates from center point
        /// </summary>
        private List<string> m_orderProjectors = new List<string>(); // draw order and uniquely identifies a projectorNode
        /// <summary>
        /// Tag IDs in draw order, kept in step with m_tags.
        /// </summary>
        private List<int> m_orderTags = new List<int>();
        
        // marker's index is its key

        private Dictionary<string, ProjectorNode> m_projectors = new Dictionary<string, ProjectorNode>();
        private Dictionary<int, ViewportTagItem> m_tags = new Dictionary<int, ViewportTagItem>();
        private ButtonGroup m_buttonGroup;
        /// <summary>
        /// instantiate
        /// </summary>
        /// <param name="buttonGroup">button container</param>
        public Scene(ButtonGroup buttonGroup)
        {
            this.m_buttonGroup = buttonGroup;
        }

        /// <summary>
        /// add projector
        /// </summary>
        /// <param name="key">projector name</param>
        /// <param name="node">container node</param>
        /// <returns>location index</returns>
        public int AddProjector(string key, ProjectorNode node)
        {
            // Dictionary.Add throws on a duplicate key before the order list is touched, so the
            // two collections stay in step.
            m_projectors.Add(key, node);
            m_orderProjectors.Add(key);
            // Zero-based position of the new projector in draw order, assuming no earlier entry
            // was lost.
            return (m_orderProjectors.Count - 1);
        }

        public int AddTag(ViewportTagItem tag)
        {
            // A duplicate tag ID throws here, so m_orderTags never holds the same ID twice through
            // this method.
            m_tags.Add(tag.ID, tag);
            m_orderTags.Add(tag.ID);
            // Returns the count after adding, one more than the tag's zero-based position.
            return m_orderTags.Count;
        }

        public bool RemoveTag(int key)
        {
            bool result = m_tags.Remove(key);
            // List.Remove drops only the first match and does nothing when the key is absent.
            m_orderTags.Remove(key);
            return result;
        }

        public bool RemoveProjector(string key)
        {
            bool result = m_projectors.Remove(key);
            m_orderProjectors.Remove(key);
            return result;
        }

        public List<ProjectorNode> GetProjectors()
        {
            // Dictionary enumeration order is not the draw order; use GetProjectorsInOrder for
            // drawing.
            return m_projectors.Values.ToList(); //convert values of dictionary to list, drawn in order of upload, not draw order
        }

        public List<ViewportTagItem> GetTags()
        {
            return m_tags.Values.ToList();
        }

        public Boolean GetProjector(string key, out ProjectorNode node)
        {
            if (m_projectors.ContainsKey(key))
            {
                node = m_projectors[key];
                return true;
            }
            node = null;
            return false;
        }

        private void BringToFront(ProjectorNode node)
        {
            // Removing then appending moves the name to the end of the list, which is drawn last
            // and so appears on top.
            m_orderProjectors.Remove(node.name);
            m_orderProjectors.Add(node.name);
        }

        public void BringToFront(string node)
        {
            m_orderProjectors.Remove(node);
            m_orderProjectors.Add(node);
        }

        public List<ProjectorNode> GetProjectorsInOrder()
        {
            List<ProjectorNode> projectors = new List<ProjectorNode>();
            foreach (String key in m_orderProjectors)
            {
                // Throws KeyNotFoundException if the order list holds a key missing from
                // m_projectors.
                projectors.Add(m_projectors[key]);
            }
            return projectors;
        }

        public ButtonGroup ButtonGroup
        {
            get { return m_buttonGroup; }
            set { m_buttonGroup = value; }
        }

        public List<string> OrderProjectors
        {
            // Returns the live list, so callers that change it change the draw order directly.
            get { return m_orderProjectors; }
            private set { }
        }

        public List<int> OrderTags
        {
            get { return m_orderTags; }
            private set { }
        }

        public Dictionary<string, ProjectorNode> Projectors
        {
            get { return m_projectors; }
            // Replacing the dictionary leaves m_orderProjectors untouched; the two can then
            // disagree.
            set { m_projectors = value; }
        }

        public Dictionary<int, ViewportTagItem> Tags
        {
            get { return m_tags; }
            set { m_tags = value; }
        }
        /// <summary>
        /// wrapper function forwards call to buttonGroup
        /// sets buttons, translates, z
        /// shows buttons
        /// </summary>
        /// <param name="position">translate buttons</param>
        /// <param name="Z">z value</param>
        public void SetButtons(Vector3D position, double Z)
        {
            m_buttonGroup.Translate(position);
            m_buttonGroup.ChangeZ(Z);
            m_buttonGroup.Show();
        }
        /// <summary>
        /// wrapper method
        /// sets buttons, translates, snaps, z
        /// shows buttons
        /// </summary>
        /// <param name="position">translate origin</param>
        /// <param name="camera">camera perim (snap)</param>
        /// <param name="Z">z</param>
        public void SetButtons(Vector3D position, Rect2D camera, double Z)
        {
            // Translate comes before SnapToCamera so the snap starts from the new position.
            m_buttonGroup.Translate(position);
            m_buttonGroup.SnapToCamera(camera);
            m_buttonGroup.ChangeZ(Z);
            m_buttonGroup.Show();
        }
        /// <summary>
        /// disables showing button
        /// </summary>
        public void HideButtons()
        {
            m_buttonGroup.Unshow();
        }
        public bool IsProjectorAdded(string id)
        {
            return m_projectors.ContainsKey(id);
        }

        public void Reset()
        {
            m_orderProjectors.Clear();
            m_projectors.Clear();
            m_tags.Clear();
            m_orderTags.Clear();
        }

        /// <summary>
        /// keep in sync with camerastore
        /// </summary>
        /// <param name="oldUuid"></param>
        /// <param name="newUuid"></param>
        public void OnNewCameraUuid(string oldUuid, string newUuid)
        {
            logger.Info("New camera uuid, old: {0}; new: {1}", oldUuid, newUuid);
            // Renames every matching entry in place, keeping the projector's slot in draw order.
            for (int i = 0; i < m_orderProjectors.Count; i++)
            {
                if (m_orderProjectors[i] == oldUuid)
                {
                    m_orderProjectors[i] = newUuid;
                }
            }

            ProjectorNode renamedProjector = null;
            foreach (var pair in m_projectors)
            {
                ProjectorNode projectorNode = pair.Value;
                // Matches on the node's name rather than the dictionary key.
                if (projectorNode.name == oldUuid)
                {
                    projectorNode.name = newUuid;
                    renamedProjector = projectorNode;
                }
            }
            // The dictionary is not changed inside the foreach, since that would break the
            // enumeration; the rekey happens afterwards.
            if (renamedProjector != null)
            {
                m_projectors.Remove(oldUuid);
                // Throws if newUuid is already a key, after the old entry has been removed.
                m_projectors.Add(newUuid, renamedProjector);
            }
            else
            {
                // no projector with the old uuid exists, do nothing (projectors were deleted)
                // or a camera with temp uuid was reset
                logger.Info("Temporary uuid not found, projector already loaded.");
            }
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
