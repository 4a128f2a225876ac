/*
 * Builds and maintains one tag in a WPF 3D viewport. Each tag is made of a background rectangle
 * mesh, a marker Path hosted on a Viewport2DVisual3D, a solid pointer mesh under the marker, an
 * editable TextBox hosted on a second Viewport2DVisual3D, and a remove button. Every part ends its
 * transform group with the same shared scale and translation transforms, so Move, ChangeZ and
 * OnCameraChanged reposition or rescale them all at once. The icon and text apply their own local
 * offsets first. Typing changes the TextBox width, and SizeChanged calls Resize, which recomputes
 * the tag width, rebuilds the background positions, stretches the text quad and slides the button.
 * The constructor must run addIcon, initRemoveButton and initText in that order, because each
 * reads sizes the previous one stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NLog;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PridaDex.View.CameraSetupTab
{
    public class ViewportTagItem
    {
        //COMMON
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Grid size handed to createMesh for the background; the corner list it returns is what
        /// m_corners indexes elsewhere.
        /// </summary>
        private const int MESH_ROWS = 2;
        private const int MESH_COLS = 2;
        private const int TEXT_SIZE = 14;
        /// <summary>
        /// Pixel size of the 2D marker Path; with Stretch.Fill it is mapped onto the icon quad, so
        /// this sets drawing resolution rather than world size.
        /// </summary>
        private const int ICON_WIDTH = 30;
        private const int ICON_HEIGHT = 40;
        /// <summary>
        /// The remove button's side as a fraction of tag height; addIcon also reuses it as the
        /// width and height fraction of the pointer mesh.
        /// </summary>
        private const double BUTTON_SIZE_PERCENT = 0.9;
        /// <summary>
        /// Pixel cap on the text width while the tag is selected; wider text keeps this width and
        /// scrolls horizontally instead.
        /// </summary>
        private const int MAX_WIDTH_TEXT = 260;
        /// <summary>
        /// Height is derived from width: with PixelsPerUnit 2, width is 100/2 = 50 units and height
        /// 50 * 0.333 = 16.65 units.
        /// </summary>
        private const double ASPECT_BACKGROUND = 0.333;
        private const double WIDTH_BACKGROUND = 100;
        private const int MIN_WORLD_HEIGHT = 30;
        /// <summary>
        /// Character limit enforced both when the initial text is set and on every TextChanged.
        /// </summary>
        private const int MAX_TEXT_SIZE = 50;

        public const int NUMBER_ELEMENTS_PER_TAG = 2;

        /// <summary>
        /// Stays -1 until the public constructor assigns the caller's id.
        /// </summary>
        public int ID = -1;

        //VIEWPORT
        private Model3DGroup m_viewportModelGroup;
        private DesignerViewport m_viewport;
     
        //for resizing
        private double m_width;
        private double m_height;

        /// <summary>
        /// Replaced once in the constructor; after that, resizeTag only swaps its Positions, so
        /// m_geometry keeps pointing at this same mesh.
        /// </summary>
        MeshGeometry3D m_mesh = new MeshGeometry3D();
        List<GeometryModel3D> m_borders = new List<GeometryModel3D>(4) { null, null, null, null };
        /// <summary>
        /// Shared last step of every part's transform group; its offsets are the tag position in
        /// world units and are changed by Move and ChangeZ.
        /// </summary>
        TranslateTransform3D m_translationTransform = new TranslateTransform3D(0, 0, 0);
        /// <summary>
        /// Local offset of the marker icon, applied before the shared scale and translation.
        /// </summary>
        TranslateTransform3D m_iconTranslationTransform = new TranslateTransform3D(0, 0, 0);
        /// <summary>
        /// Local offset of the text quad, set in initText so the text starts right after the icon
        /// width and sits one unit in front.
        /// </summary>
        TranslateTransform3D m_textTranslationTransform = new TranslateTransform3D(0, 0, 0);
        TranslateTransform3D m_initialTranslationTransform = new TranslateTransform3D(0, 0, 0);
        TranslateTransform3D m_moveTranslationTransform = new TranslateTransform3D(0, 0, 0);
        
        /// <summary>
        /// Shared zoom compensation; OnCameraChanged sets its center to the anchor point so zooming
        /// keeps the marker's anchor fixed in place.
        /// </summary>
        ScaleTransform3D m_scaleTransform = new ScaleTransform3D(1.0, 1.0, 1.0);

        /// <summary>
        /// Zoom at creation time; pixel sizes are divided by it, so all unscaled geometry is in
        /// creation-zoom units and the scale transform handles later zoom changes.
        /// </summary>
        double m_initialPixelPerUnit = 1.0;

        /// <summary>
        /// These brushes are looked up before the constructor's try block, so a missing resource
        /// key makes the constructor throw instead of logging.
        /// </summary>
        SolidColorBrush m_bckgBrush;
        SolidColorBrush m_bckgTransparentBrush;
        SolidColorBrush m_bckgIconBrush;
        SolidColorBrush m_bckgIconNoRelatedBrush;
        SolidColorBrush m_bckgIconTransparentBrush;

        /// <summary>
        /// Becomes true only when the constructor's try block completes; until then
        /// ChangeBackgroundVisibility does nothing.
        /// </summary>
        bool b_init;
        
        #region Fix/Resize when editing text
        /// <summary>
        /// True when the tag is selected and the text is wider than MAX_WIDTH_TEXT; resizeTextBox
        /// then pins the TextBox width instead of leaving it automatic.
        /// </summary>
        bool b_isOverTheSize;
        double m_iconWidth;
        double m_iconHeight;
        double m_rightPadding;
        double m_leftPaddingIcon;
        double m_verticalPaddingIcon;
        double m_buttonLength;
        double m_rightPaddingButton;
        /// <summary>
        /// Last measured TextBox width in pixels, capped at MAX_WIDTH_TEXT while selected; Resize
        /// compares against it to skip work when nothing changed.
        /// </summary>
        double m_textBoxSize;
        #endregion

        #region
        //TextBox that allows input on the interface
        TextBox m_textBox;

        //Delete Button
        ViewportTagButton m_removeButton;

        /// <summary>
        /// ChangeOpacity has cases only for VISIBLE and SEMI_TRANSPARENT.
        /// </summary>
        public enum TagVisibility 
        {
           TRANSPARENT, SEMI_TRANSPARENT, VISIBLE 
        };
        private TagVisibility m_visibility = TagVisibility.VISIBLE;
        public TagVisibility Visibility 
        {
            get { return m_visibility; }
            // Assigning TRANSPARENT stores the value but skips ChangeOpacity, so the current icon
            // fill and text opacity stay as they were.
            set {
                m_visibility = value;
                if (m_visibility != TagVisibility.TRANSPARENT)
                {
                    ChangeOpacity();
                }
            } 
        }

        bool b_isRelated = true;
        /// <summary>
        /// Related tags are those linked to a camera with not distortion points.
        /// The rest of tags are not related.
        /// RELATED TAGS ARE VISIBLE, NOT RELATED ARE SEMI TRANSPARENT
        /// </summary>
        public bool IsRelated
        {
            get { return b_isRelated; }
            set {
                b_isRelated = value;
                // Before construction finishes this only stores the flag, because
                // ChangeBackgroundVisibility checks b_init.
                ChangeBackgroundVisibility();
            }
        }

        Viewport2DVisual3D m_iconViewport;
        public Viewport2DVisual3D IconViewport
        {
            get { return m_iconViewport; }
            // Assigned at the end of addIcon.
            private set { m_iconViewport = value; }
        }

        /// <summary>
        /// Created eagerly; initText supplies its geometry, material and TextBox visual.
        /// </summary>
        Viewport2DVisual3D m_inputTextViewport = new Viewport2DVisual3D();
        public Viewport2DVisual3D InputTextViewport
        {
            get { return m_inputTextViewport; }
            private set { m_inputTextViewport = value; }
        }

        List<Point3D> m_corners;
        public List<Point3D> Corners
        {
            get { return m_corners; }
            // The setter ignores its value; m_corners is replaced by createMesh in the constructor
            // and in resizeTag, so the getter returns the latest list.
            private set { }
        }

        bool b_isSelected;
        public bool IsSelected
        {
            get { return b_isSelected; }
            set 
            {
                // Resize must see the new flag, because it caps the width only while the tag is
                // selected.
                b_isSelected = value;

                //Fix Text box width
                if (!b_isSelected)
                {
                    // NaN means automatic width, so an unselected TextBox grows to fit its full
                    // text.
                    m_textBox.Width = Double.NaN;
                }
                else
                {
                    // When selecting a tag whose last measured width exceeds the cap, the box is
                    // pinned to 260 pixels and scrolls instead of widening the tag.
                    m_textBox.Width = (m_textBoxSize > MAX_WIDTH_TEXT) ? MAX_WIDTH_TEXT : Double.NaN;
                }

                //Resize the whole tag
                Resize();
            }
        }

        /// <summary>
        /// Added to the viewport model group in the constructor. It receives the pointer mesh from
        /// addIcon first and the background geometry last; the icon and text viewports are
        /// Visual3Ds and go into m_viewport.Children instead.
        /// </summary>
        Model3DGroup m_modelItemGroup = new Model3DGroup();
        /// <summary>
        /// ModelItemGroup = Item Model Group which contains:
        /// - The tag background
        /// - The main Icon
        /// </summary>
        public Model3DGroup ModelItemGroup
        {
            get { return m_modelItemGroup; }
            private set { m_modelItemGroup = value; }
        }

        GeometryModel3D m_geometry;
        public GeometryModel3D Geometry
        {
            get { return m_geometry; }
            private set { m_geometry = value; }
        }

        GeometryModel3D m_bckgIconGeometry;
        public GeometryModel3D BckgIconGeometry
        {
            get { return m_bckgIconGeometry; }
            private set { m_bckgIconGeometry = value; }
        }

        private string m_text = "";
        public string Text
        {
            get { return m_text; }
            // The setter raises no notification, so the two-way binding in initText carries edits
            // from the TextBox into this field; assigning it from code does not update the box.
            set { m_text = value; }
        }
        #endregion

        /// <summary>
        /// Blocks construction without a viewport, which every other member depends on.
        /// </summary>
        private ViewportTagItem()
        {

        }

        public ViewportTagItem(int id, string text, Model3DGroup viewportModelGroup, DesignerViewport viewport, Point3D cameraPosition)
        {
            logger.Debug("ViewportTagItem.ctor starts");
            // Creating a tag marks the open file as modified.
            Solrovio.Data.FileManager.Instance.IsDirty = true;
            
            ID = id;
            m_viewportModelGroup = viewportModelGroup;
            // The group is attached while still empty; addIcon and the end of the constructor fill
            // it.
            m_viewportModelGroup.Children.Add(m_modelItemGroup);
            m_viewport = viewport;

            //Default pixels per unit of the viewport
            m_initialPixelPerUnit = m_viewport.PixelsPerUnit;

            DiffuseMaterial material = null;

            //Aspect ratio, depends on camera screen aspect ratio, but not on viewport aspect ratio
            m_width = WIDTH_BACKGROUND / m_viewport.PixelsPerUnit;
            m_height = m_width * ASPECT_BACKGROUND;

            m_bckgBrush = (SolidColorBrush)Application.Current.FindResource("BrushTagBackground");
            m_bckgTransparentBrush = (SolidColorBrush)Application.Current.FindResource("BrushTagBackgroundTransparent");
            m_bckgIconBrush = (SolidColorBrush)Application.Current.FindResource("BrushPrimaryBlue50");
            m_bckgIconNoRelatedBrush = (SolidColorBrush)Application.Current.FindResource("BrushAccentOrange");
            m_bckgIconTransparentBrush = (SolidColorBrush)Application.Current.FindResource("BrushPrimaryBlue50Trans");
            material = new DiffuseMaterial(m_bckgBrush);

            try
            {
                // Also fills m_corners through the out parameter, which initText reads to size the
                // text quad.
                m_mesh = PridaDex.View.HelpersViews.Utils.createMesh(MESH_ROWS, MESH_COLS, m_width, m_height, out m_corners, 0);

                m_geometry = new GeometryModel3D(m_mesh, material);
                // The same material on the back face keeps the background visible from either
                // side.
                m_geometry.BackMaterial = material;

                //Icon
                addIcon(m_bckgIconBrush); //Icon on background+Bckg mesh3d

                //Remove button
                initRemoveButton();

                //Text
                initText(text);

                // Translation starts at zero, so this places the tag origin at the camera's X and
                // Y; Z is left to ChangeZ.
                Move(new Vector3D(cameraPosition.X, cameraPosition.Y, 0));

                //Setup position
                m_geometry.Transform = new Transform3DGroup();
                ((Transform3DGroup)m_geometry.Transform).Children.Add(m_scaleTransform);
                ((Transform3DGroup)m_geometry.Transform).Children.Add(m_translationTransform);

                //Bckg to item group
                m_modelItemGroup.Children.Add(m_geometry);

                b_init = true;
            }
            catch (Exception ex)
            {
                // On failure the tag stays partly built and b_init stays false.
                logger.Error(ex.StackTrace);
                logger.Error(ex.Message);
            }
            logger.Debug("ViewportTagItem.ctor ends");
        }

        /// <summary>
        /// Sizes and places the remove button. With height 16.65, the button side is 14.985, the
        /// vertical padding is (16.65 - 14.985) / 2 = 0.8325, and the right padding is 1% of the
        /// width. The button is given the shared scale transform so it zooms with the tag.
        /// </summary>
        void initRemoveButton()
        {
            Style style = Application.Current.FindResource("LittleRedButton") as Style;
            Geometry geo = Application.Current.FindResource("GeometryExit") as Geometry;
            
            m_buttonLength = m_height * BUTTON_SIZE_PERCENT;
            double bottomPadding = (m_height - m_buttonLength) * 0.5;
            m_rightPaddingButton = m_width * 0.01;
            double buttonPositionX = m_width - m_buttonLength - m_rightPaddingButton;
            // Z is one above the tag so the button draws in front of the background.
            Point3D remove_position = new Point3D(m_translationTransform.OffsetX + buttonPositionX, m_translationTransform.OffsetY + bottomPadding, m_translationTransform.OffsetZ + 1);
            m_removeButton = new ViewportTagButton(geo, InputController.Instance.RemoveTagButton_Click, remove_position, m_viewport, style, m_buttonLength, m_scaleTransform);
        }

        void initText(string text)
        {
            MeshGeometry3D geometry = new MeshGeometry3D();

            //Offset due to the button
            m_rightPadding = m_buttonLength + m_rightPaddingButton + m_width * 0.05;

            // This multiplies by zero, so myHeight is the full vertical span between corners 0 and
            // 2.
            double hPadding = 0 * (m_corners[0].Y - m_corners[2].Y);
            
            double myHeight = m_corners[0].Y - m_corners[2].Y - hPadding;

            // The quad starts with zero width; resizeTextBox moves vertices 2 and 3 out to the
            // measured text width once the box has a size.
            geometry.Positions.Add(new Point3D(0, myHeight, 0));
            geometry.Positions.Add(new Point3D(0, 0, 0));
            geometry.Positions.Add(new Point3D(0, 0, 0));
            geometry.Positions.Add(new Point3D(0, myHeight, 0));

            // Texture coordinates map the top-left of the 2D TextBox to vertex 0, the one at
            // height myHeight.
            geometry.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            geometry.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            geometry.TextureCoordinates.Add(new System.Windows.Point(1, 1));
            geometry.TextureCoordinates.Add(new System.Windows.Point(1, 0));

            // Two triangles, 0-1-2 and 0-2-3, cover the quad.
            geometry.TriangleIndices.Add(0);
            geometry.TriangleIndices.Add(1);
            geometry.TriangleIndices.Add(2);
            geometry.TriangleIndices.Add(0);
            geometry.TriangleIndices.Add(2);
            geometry.TriangleIndices.Add(3);

            m_inputTextViewport.Geometry = geometry;
            DiffuseMaterial m = new DiffuseMaterial();
            m.Brush = Brushes.Transparent;
            m_inputTextViewport.Material = m;
            // Set IsVisualHostMaterial to true.
            // The default value is false, and we have already created
            // a separate Material for showing the 2D element.
            Viewport2DVisual3D.SetIsVisualHostMaterial(m, true);

            TextBox textBox = new TextBox();
            textBox.Width = Double.NaN;

            // Fixed pixel height of the hosted TextBox; the visual is stretched onto the quad
            // through the texture coordinates.
            textBox.Height = 35; //Height of the TextBox corresponds to the 2D element's height
            textBox.VerticalContentAlignment = VerticalAlignment.Center;
            textBox.VerticalAlignment = VerticalAlignment.Center;
            textBox.FontSize = TEXT_SIZE;
            textBox.FontFamily = new FontFamily("Arial");
            textBox.Background = Brushes.Transparent;
            textBox.SnapsToDevicePixels = true;
            textBox.Foreground = Brushes.White;
            textBox.BorderThickness = new Thickness(0);
            textBox.TextAlignment = TextAlignment.Left;
            // Clicks pass through the box; its text is reached through keyboard focus, and KeyUp
            // is forwarded to the input controller.
            textBox.IsHitTestVisible = false;
            textBox.CaretBrush = Brushes.White;
            textBox.DataContext = this;
            // Two-way binding with PropertyChanged updates Text on every keystroke.
            Binding myBinding = new Binding();
            myBinding.Path = new PropertyPath("Text");
            myBinding.Source = this;
            myBinding.Mode = BindingMode.TwoWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(textBox, TextBox.TextProperty, myBinding);
            m_inputTextViewport.Visual = textBox; // Set the 2D element as the element's Visual property        

            // Goes into the viewport's children rather than the model group, because
            // Viewport2DVisual3D is a Visual3D.
            m_viewport.Children.Add(m_inputTextViewport); //Add it to the Viewport
            //Same transformation as the rest of background parts (including icon)
            m_inputTextViewport.Transform = new Transform3DGroup();
            m_textTranslationTransform.OffsetX = m_iconWidth;
            m_textTranslationTransform.OffsetY = 0;
            // One unit in front of the background so the text draws on top.
            m_textTranslationTransform.OffsetZ = 1;
            ((Transform3DGroup)m_inputTextViewport.Transform).Children.Add(m_textTranslationTransform);
            ((Transform3DGroup)m_inputTextViewport.Transform).Children.Add(m_scaleTransform);
            ((Transform3DGroup)m_inputTextViewport.Transform).Children.Add(m_translationTransform);

            m_textBox = textBox;
            // Handlers are attached before the text is assigned, so the assignment below already
            // runs textBox_TextChanged.
            textBox.TextChanged += textBox_TextChanged;
            textBox.SizeChanged += textBox_SizeChanged;//Event handler for updating the size of the elements

            textBox.KeyUp += InputController.Instance.TagTextBox_KeyUp;

            // Truncated before assignment so the box never starts beyond the limit.
            if (text.Length > MAX_TEXT_SIZE)
            {
                text = text.Substring(0, MAX_TEXT_SIZE);
            }

            textBox.Text = text;
            // Places the caret after the last character.
            textBox.CaretIndex = Math.Max(textBox.Text.Length, 0);

            FocusTextBox();

            
        }

        /// <summary>
        /// Builds the marker icon and the pointer under it. With a tag height of 16.65, the icon
        /// height is 16.65 * 1.2 = 19.98 and its width 19.98 * 0.7 = 13.986.
        /// </summary>
        void addIcon(SolidColorBrush backgroundBrush)
        {
            Viewport2DVisual3D viewport = new Viewport2DVisual3D();
            MeshGeometry3D geometry = new MeshGeometry3D();            
            m_iconHeight = m_height * 1.2;
            m_iconWidth = m_iconHeight * 0.7;
            geometry.Positions.Add(new Point3D(0, m_iconHeight, 0));
            geometry.Positions.Add(new Point3D(0, 0, 0));
            geometry.Positions.Add(new Point3D(m_iconWidth, 0, 0));
            geometry.Positions.Add(new Point3D(m_iconWidth, m_iconHeight, 0));

            geometry.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            geometry.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            geometry.TextureCoordinates.Add(new System.Windows.Point(1, 1));
            geometry.TextureCoordinates.Add(new System.Windows.Point(1, 0));

            geometry.TriangleIndices.Add(0);
            geometry.TriangleIndices.Add(1);
            geometry.TriangleIndices.Add(2);
            geometry.TriangleIndices.Add(0);
            geometry.TriangleIndices.Add(2);
            geometry.TriangleIndices.Add(3);

            viewport.Geometry = geometry;
            DiffuseMaterial m = new DiffuseMaterial();
            m.Brush = Brushes.Transparent;
            viewport.Material = m;
            // Set IsVisualHostMaterial to true.
            // The default value is false, and we have already created
            // a separate Material for showing the 2D element.
            Viewport2DVisual3D.SetIsVisualHostMaterial(m, true);
            Geometry geo = Application.Current.FindResource("GeometryLocationMarker") as Geometry;

            Path path = new Path();
            path.Data = geo;

            path.Fill = backgroundBrush;
            path.Stroke = Brushes.Transparent;
            
            path.VerticalAlignment = VerticalAlignment.Center;

            path.Stretch = Stretch.Fill;
            path.Width = ICON_WIDTH;
            path.Height = ICON_HEIGHT;
            path.IsHitTestVisible = false;

            viewport.Visual = path; // Set the 2D element as the element's Visual property
            m_viewport.Children.Add(viewport); //Add it to the Viewport

            viewport.Transform = new Transform3DGroup();

            // The icon is shifted left by 45% of its width and down by the amount it is taller
            // than the tag (0.2 of the tag height), so it hangs below the tag's base.
            m_leftPaddingIcon = m_iconWidth * 0.45;
            m_verticalPaddingIcon = (m_iconHeight - m_height);
            m_iconTranslationTransform.OffsetX = -m_leftPaddingIcon;
            m_iconTranslationTransform.OffsetY = -m_verticalPaddingIcon;
            m_iconTranslationTransform.OffsetZ = 1;

            ((Transform3DGroup)viewport.Transform).Children.Add(m_iconTranslationTransform);
            ((Transform3DGroup)viewport.Transform).Children.Add(m_scaleTransform);
            ((Transform3DGroup)viewport.Transform).Children.Add(m_translationTransform);
            m_iconViewport = viewport;


            //TRIANGLE!
            DiffuseMaterial materialTriangle = new DiffuseMaterial(m_bckgBrush);
            MeshGeometry3D mesh = new MeshGeometry3D();
            // With the icon height 19.98, bhead = 12.587, bbottom = 10.07 and hhead = 6.29, which
            // puts the tip at y = -(17.98 - 6.29) = -11.69.
            double heightFraction = BUTTON_SIZE_PERCENT; //This value helps to ensure the bottom part can be placed correctly
            double bhead = m_iconWidth * BUTTON_SIZE_PERCENT;
            // The top corners sit at 20% and 80% of the base width, and the fifth vertex forms the
            // tip below it.
            // The whole triangle spans 90% of the icon height.
            double bbottom = bhead * 0.8;
            double hhead = m_iconHeight * heightFraction * 0.35;
            mesh.Positions.Add(new Point3D(bhead-bbottom, hhead, 0)); //Top Left 
            mesh.Positions.Add(new Point3D(0, 0, 0)); //Bottom Left
            mesh.Positions.Add(new Point3D(bhead, 0, 0)); //Bottom Right
            mesh.Positions.Add(new Point3D(bbottom, hhead, 0)); //Top Right

            mesh.Positions.Add(new Point3D(bhead * 0.5, -((m_iconHeight*heightFraction)- hhead), 0)); //Bottom tip

            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 0));

            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(1);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(3);

            // A third triangle joins the bottom edge (vertices 1 and 2) to the tip at vertex 4.
            mesh.TriangleIndices.Add(1);
            mesh.TriangleIndices.Add(4);
            mesh.TriangleIndices.Add(2);

            GeometryModel3D modelTriangle = new GeometryModel3D(mesh, materialTriangle);
            modelTriangle.BackMaterial = materialTriangle;

            // Centers the pointer under the icon horizontally and lifts it by 0.9 of the tag
            // height minus hhead.
            double translatePadding = bhead * 0.45;
            double myheight = m_height * heightFraction - hhead;
            TranslateTransform3D newPos = new TranslateTransform3D(-translatePadding, myheight, 0);
            modelTriangle.Transform = new Transform3DGroup();
            ((Transform3DGroup)modelTriangle.Transform).Children.Add(newPos);
            ((Transform3DGroup)modelTriangle.Transform).Children.Add(m_scaleTransform);
            ((Transform3DGroup)modelTriangle.Transform).Children.Add(m_translationTransform);
            // The pointer is added before the background geometry, so it comes first in the
            // group's children.
            m_modelItemGroup.Children.Add(modelTriangle);

            m_bckgIconGeometry = modelTriangle;
        }

        /// <summary>
        /// Runs on every text change: marks the file dirty, keeps focus on the box and enforces
        /// MAX_TEXT_SIZE.
        /// </summary>
        void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Solrovio.Data.FileManager.Instance.IsDirty = true;
            TextBox textBox = sender as TextBox;
            textBox.Focus();

            if (textBox.Text.Length > MAX_TEXT_SIZE)
            {
                // The handler is detached around the truncating assignment so it does not run
                // itself again.
                int index = textBox.CaretIndex;
                textBox.TextChanged -= new TextChangedEventHandler(textBox_TextChanged);
                textBox.Text = textBox.Text.Substring(0, MAX_TEXT_SIZE);
                // Typing one character past the limit at caret 10 leaves the caret at 11;
                // Substring drops the last character and the caret goes back to 10.
                textBox.CaretIndex = index-1;
                UpdateCaret(textBox);
                textBox.TextChanged += new TextChangedEventHandler(textBox_TextChanged);
            }
            else
            {
                UpdateCaret(textBox);
            }
        }

        /// <summary>
        /// Scrolls so the caret stays at least 40 pixels inside the right edge. Example: offset 0,
        /// caret left 300 and width 260 give 300 - 220 = 80; a negative result is clamped to 0.
        /// </summary>
        private void UpdateCaret(TextBox textBox)
        {
            Rect rect = textBox.GetRectFromCharacterIndex(textBox.CaretIndex);
            double offset = Math.Max(textBox.HorizontalOffset + rect.Left - (textBox.ActualWidth - 40), 0);
            textBox.ScrollToHorizontalOffset(offset);
        }

        void textBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Resize();
        }

        /// <summary>
        /// Order matters: resizeTag updates m_width, resizeTextBox derives m_rightPadding from it,
        /// and reallocateRemoveButton places the button against the new width.
        /// </summary>
        public void Resize()
        {
            logger.Debug("resize::Start");
            if (m_textBoxSize != m_textBox.ActualWidth)
            {
                // The cap applies only while selected; an unselected tag grows to the full text
                // width.
                if (m_textBox.ActualWidth > MAX_WIDTH_TEXT && IsSelected)
                {   
                    m_textBoxSize = MAX_WIDTH_TEXT;
                    b_isOverTheSize = true;
                }
                else
                {
                    m_textBoxSize = m_textBox.ActualWidth;
                    b_isOverTheSize = false;
                } 

                resizeTag();
                resizeTextBox();
                                
                reallocateRemoveButton();
            }
            logger.Debug("resize::End");
        }

        private void reallocateRemoveButton()
        {
            // Same formula as in initRemoveButton, recomputed with the new m_width.
            double buttonPositionX = m_width - m_buttonLength - m_rightPaddingButton;
            m_removeButton.setXPosition(buttonPositionX);
        }

        private void resizeTag()
        {
            // Pixel widths are divided by the creation zoom. Example: zoom 2 and text 120 px give
            // 60 units plus button side and right padding, never less than 100 / 2 = 50.
            // m_rightPadding here is the value from the previous pass; resizeTextBox refreshes it
            // afterwards.
            double minWidth = WIDTH_BACKGROUND / m_initialPixelPerUnit;
            double textWidth = m_textBoxSize / m_initialPixelPerUnit + m_buttonLength + m_rightPadding;
            m_width = Math.Max(minWidth, textWidth);
            try
            {
                MeshGeometry3D mesh = PridaDex.View.HelpersViews.Utils.createMesh(MESH_ROWS, MESH_COLS, m_width, m_height, out m_corners, 0);
                // Positions are swapped into the existing mesh so m_geometry redraws without being
                // rebuilt, and the out parameter refreshes m_corners.
                m_mesh.Positions = mesh.Positions;
            }
            catch (Exception ex)
            {
                logger.Error(ex.StackTrace);
                logger.Error(ex.Message);
            }
        }

        private void resizeTextBox()
        {
            // Detached while Width is changed so the change does not re-enter Resize; it is
            // attached again at the end.
            m_textBox.SizeChanged -= new SizeChangedEventHandler(textBox_SizeChanged);
            m_rightPadding = m_buttonLength + m_rightPaddingButton + m_width * 0.05;
            MeshGeometry3D meshText = (MeshGeometry3D)m_inputTextViewport.Geometry;
            double hPadding = 0 * (m_corners[0].Y - m_corners[2].Y);
            double myHeight = m_corners[0].Y - m_corners[2].Y - hPadding;
            // Text width in creation-zoom units, the same units as the background, so the shared
            // scale covers zoom for both.
            double myWidth = m_textBoxSize / m_initialPixelPerUnit;

            meshText.Positions[0] = new Point3D(0, myHeight, 0);
            meshText.Positions[1] = new Point3D(0, 0, 0);
            meshText.Positions[2] = new Point3D(myWidth, 0, 0);
            meshText.Positions[3] = new Point3D(myWidth, myHeight, 0);

            if (b_isOverTheSize)
            {
                // Pins the box to the 260 pixel cap so long text scrolls rather than widening the
                // tag further.
                m_textBox.Width = m_textBoxSize; //Width of the TextBox corresponds to the 2D element's width
            }
            else
            {
                m_textBox.Width = Double.NaN;
            }

            if (IsSelected)
            {                
                FocusTextBox();
            }

            m_textBox.SizeChanged += new SizeChangedEventHandler(textBox_SizeChanged);
        }

        /// <summary>
        /// Runs IsSelected = false (and with it Resize), hides the button, clears keyboard focus
        /// and moves logical focus in the TextBox's focus scope to the main window.
        /// </summary>
        public void Unselect()
        {
            logger.Debug("ViewportTagItem.Unselect starts");

            IsSelected = false;
            
            m_removeButton.Unshow();
            Keyboard.ClearFocus();
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(m_textBox), new ViewModel.ViewModelLocator().Main.MainWindow);

            logger.Debug("ViewportTagItem.Unselect ends");
        }

        public void Select()
        {
           
            // Only acts when the tag is not already selected; the button is shown before
            // IsSelected triggers Resize and refocuses the text.
            if (!IsSelected)
            {
                m_removeButton.Show();
                IsSelected = true;
            }
            
        }

        #region Movement
        /// <summary>
        /// Relative move in X and Y only; Z is set separately by ChangeZ. The button is moved by
        /// the same amount so it stays aligned.
        /// </summary>
        public void Move(Vector3D displacement)
        {
            m_translationTransform.OffsetX += displacement.X;
            m_translationTransform.OffsetY += displacement.Y;

            m_removeButton.Move(displacement);
        }

        /// <summary>
        /// Move the ViewportTagItem so that the displayed point is anchored in the position displacement
        /// </summary>
        /// <param name="displacement">The final position after the movement</param>
        public void MoveAnchored(Vector3D displacement)
        {
            // Shifts the vector by the anchor offset before Move adds it; the anchor is 0.05 of
            // the icon width right of the origin (0.6993 for width 13.986) and the icon overhang
            // below it.
            displacement.X -= m_iconWidth * 0.5 - m_leftPaddingIcon;
            displacement.Y += m_verticalPaddingIcon;
            Move(displacement);
        }
        #endregion

        #region Camera Mouvement
        public void OnCameraChanged(Point3D cameraPosition, double cameraWidth, double aspectRatio)
        {
            // Initial over current zoom: created at 2 pixels per unit and now at 4 gives 0.5, so
            // world size halves and on-screen size stays constant.
            double zoomRatio = m_initialPixelPerUnit / m_viewport.PixelsPerUnit;
            //Scale the icon so tag always scale accordingly
            m_scaleTransform.CenterX = m_iconWidth*0.5 - m_leftPaddingIcon;            
            m_scaleTransform.CenterY = - m_verticalPaddingIcon;
            m_scaleTransform.ScaleX = zoomRatio;
            m_scaleTransform.ScaleY = zoomRatio;

            m_removeButton.OnCameraChanged(cameraPosition, cameraWidth, aspectRatio);
        }
        #endregion

        public void ChangeZ(int z)
        {
            // Absolute Z, unlike the additive X and Y in Move; the button goes one unit higher so
            // it stays in front.
            m_translationTransform.OffsetZ = z;
            m_removeButton.ChangeZ(z + 1);
        }

        public Point CalculateCollisionPoint()
        {
            // Uses only the translation matrix, so the zoom scale is not applied; the anchor
            // offsets are added after transforming the corner.
            Point3D collisionPoint = m_corners[2] * m_translationTransform.Value;
            collisionPoint.X += m_iconWidth * 0.5 - m_leftPaddingIcon;
            collisionPoint.Y += - m_verticalPaddingIcon;
            return new Point(collisionPoint.X, collisionPoint.Y);
        }

        public Point CalculateTopLeftCorner() 
        {
            // Like CalculateBottomRightCorner, transforms the corner by translation only, ignoring
            // the zoom scale.
            Point3D topLeft = m_corners[0] * m_translationTransform.Value;
            return new Point(topLeft.X, topLeft.Y);
        }

        public Point CalculateBottomRightCorner()
        {
            Point3D bottomRight = m_corners[1] * m_translationTransform.Value;
            return new Point(bottomRight.X , bottomRight.Y );
        }

        private void ChangeBackgroundVisibility()
        {
            // Setting Visibility already calls ChangeOpacity for both of these values, so the
            // explicit call below applies the same state a second time.
            if (b_init)
            {                
                if (IsRelated)
                {   
                    Visibility = TagVisibility.VISIBLE;
                }
                else
                {
                    Visibility = TagVisibility.SEMI_TRANSPARENT;
                }
                ChangeOpacity();
            }
        }

        public void ChangeOpacity()
        {
            logger.Debug("ViewportTagItem.ChangeOpacity starts");
            // Only the icon Path fill and the text opacity change; the background and pointer keep
            // their brushes, and TRANSPARENT matches no case.
            switch (m_visibility)
            {
                case TagVisibility.VISIBLE:                    
                    ((Path)(m_iconViewport.Visual)).Fill = m_bckgIconBrush;
                    m_textBox.Opacity = 1;
                    break;
                case TagVisibility.SEMI_TRANSPARENT:                    
                    ((Path)(m_iconViewport.Visual)).Fill = m_bckgIconNoRelatedBrush;
                    m_textBox.Opacity = 0.5;
                    break;
            }   

            logger.Debug("ViewportTagItem.ChangeOpacity ends");
        }

        public void FocusTextBox()
        {
            // Sets logical focus within the TextBox's focus scope, then queues the same caret
            // scroll that UpdateCaret performs.
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(m_textBox), m_textBox);
            try
            {
                // BeginInvoke queues the scroll, as this can run during layout (SizeChanged), when
                // a synchronous Invoke throws. Render priority makes the scroll run after pending
                // layout, so ActualWidth and the caret rectangle are current.
                m_textBox.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                {
                    Rect rect = m_textBox.GetRectFromCharacterIndex(m_textBox.CaretIndex);
                    double offset = Math.Max(m_textBox.HorizontalOffset + rect.Left - (m_textBox.ActualWidth - 40), 0);
                    m_textBox.ScrollToHorizontalOffset(offset);
                }));
            }
            catch (Exception ex)
            {
                logger.Error(ex, "On FocusTextBox");
            }
        }


    }
}
