/*
 * Hosts one Shape as the content of a map child control and keeps it placed over the map. Setting
 * Vertices subscribes to each ring's change events, and any change calls ProjectionUpdated, which
 * records a pending level and invalidates layout. MeasureOverride then projects every location to
 * viewport pixels and shifts them so the smallest X and Y become zero. It hands the shifted points
 * to the subclass through ProjectedPoints and stores where that corner lies in the viewport, and
 * ArrangeOverride places the content there. The styling properties pass straight through to the
 * wrapped shape.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.AutomationPeers;
using Microsoft.Maps.MapControl.Common;
using Microsoft.Maps.MapControl.Core;

namespace PelvoZa.libSvBingMapsMultiShape
{
    public abstract class MapMultiShapeBase : UserControl, IProjectable
    {
        /// <summary>
        /// The subclass supplies the Shape, which becomes the content and the target of the fill
        /// and stroke properties; layout rounding is off on both, so fractional projected offsets
        /// are not snapped to whole pixels.
        /// </summary>
        protected MapMultiShapeBase(Shape shape)
        {
            this.Content = this.shape = shape;
            this.UseLayoutRounding = false;
            Content.UseLayoutRounding = false;
        }

        private static readonly DependencyProperty LocationsProperty = DependencyProperty.Register("Locations",
                    typeof(IList<LocationCollection>),
                    typeof(MapMultiShapeBase),
                    new PropertyMetadata(new PropertyChangedCallback(Locations_Changed)));

        /// <summary>
        /// Every bit of a byte is set, so the value is not None and the first measure pass does the
        /// projection; ProjectionUpdated ORs levels in and MeasureOverride resets it to None.
        /// </summary>
        private ProjectionUpdateLevel pendingUpdate = (ProjectionUpdateLevel)(byte.MaxValue);
        private Shape shape;
        /// <summary>
        /// Viewport position of the corner that the projected points are measured from; it is set
        /// in MeasureOverride and used in ArrangeOverride.
        /// </summary>
        private Point topLeftViewportPoint = new Point();

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The control claims the whole viewport, so the content's offset is in viewport
            // pixels.
            Content.Arrange(new Rect(topLeftViewportPoint.X, topLeftViewportPoint.Y, Content.DesiredSize.Width + 1, Content.DesiredSize.Height + 1));
            return ParentMap.ViewportSize;
        }

        private static void Locations_Changed(DependencyObject o, DependencyPropertyChangedEventArgs ea)
        {
            MapMultiShapeBase shape = o as MapMultiShapeBase;
            if (shape != null)
            {
                // Remove listener from old collection and add a listener to the new collection if they are different
                List<LocationCollection> oldLocations = ea.OldValue as List<LocationCollection>;
                // Only List<LocationCollection> values get their rings unsubscribed or subscribed;
                // another IList implementation is stored, but edits to its rings do not trigger
                // reprojection.
                if (oldLocations != null)
                {
                    foreach (var ring in oldLocations)
                    {
                        ring.CollectionChanged -= shape.Locations_CollectionChanged;
                    }
                }
                List<LocationCollection> newLocations = ea.NewValue as List<LocationCollection>;
                if (newLocations != null)
                {
                    foreach (var ring in newLocations)
                    {
                        ring.CollectionChanged += shape.Locations_CollectionChanged;
                    }
                }
                // Requests a full reprojection even when the old and new values are the same list.
                shape.ProjectionUpdated(ProjectionUpdateLevel.Full);
            }
        }

        // Update the projection if the number of points change.
        private void Locations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any ring edit causes all rings to be reprojected, not only the changed one.
            ProjectionUpdated(ProjectionUpdateLevel.Full);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Reading ParentMap throws InvalidOperationException if the parent is not an
            // IProjectable.
            MapBase map = ParentMap;
            if (pendingUpdate != ProjectionUpdateLevel.None)
            {
                if (Vertices != null && Vertices.Count > 0)
                {
                    // Only a pending Full level reprojects the points; other levels skip to moving
                    // the existing shape.
                    if ((pendingUpdate & ProjectionUpdateLevel.Full) == ProjectionUpdateLevel.Full && Vertices.Count > 0 && Vertices[0].Count > 0)
                    {
                        List<PointCollection> pointsList = new List<PointCollection>();
                        // Starts at double.MaxValue so the first point replaces both values; it
                        // ends as the minimum X and Y over all rings.
                        Point boundsTopLeft = new Point(double.MaxValue, double.MaxValue);

                        foreach (LocationCollection vertices in Vertices)
                        {
                            PointCollection points = new PointCollection();
                            foreach (Point p in map.Mode.LocationToViewportPoint(vertices))
                            {
                                // Compute in projection units.
                                boundsTopLeft.X = Math.Min(boundsTopLeft.X, p.X);
                                boundsTopLeft.Y = Math.Min(boundsTopLeft.Y, p.Y);
                                points.Add(p);
                            }
                            pointsList.Add(points);
                        }

                        // Compute delta offset of pixel projection.
                        for (int i = 0; i < pointsList.Count; i++)
                        {
                            // Shifts every point by that corner; for example, (120, 80) and (150,
                            // 60) with a corner of (120, 60) become (0, 20) and (30, 0).
                            for (int j = 0; j < pointsList[i].Count; j++)
                            {
                                Point p = pointsList[i][j];
                                pointsList[i][j] = new Point(p.X - boundsTopLeft.X, p.Y - boundsTopLeft.Y);
                            }
                        }

                        // Update svShape Locations and Path.
                        ProjectedPoints = pointsList;
                    }

                    Point topLeftLocationPoint;
                    // This runs for every pending level, so panning only moves the origin.
                    // ProjectedPoints[0][0] is the first vertex's offset from the corner; for
                    // example, that vertex at viewport (500, 300) with offset (0, 20) puts the
                    // corner at (500, 280). If the lookup fails, the old origin is kept.
                    if (ProjectedPoints != null && ProjectedPoints.Count > 0 && ProjectedPoints[0].Count > 0 && Vertices.Count > 0 && Vertices[0].Count > 0 && map.TryLocationToViewportPoint(Vertices[0][0], out topLeftLocationPoint))
                    {
                        Point pointOffset = ProjectedPoints[0][0];
                        topLeftViewportPoint = new Point(topLeftLocationPoint.X - pointOffset.X, topLeftLocationPoint.Y - pointOffset.Y);
                    }
                }
                else if (ProjectedPoints != null)
                {
                    // With no vertices left, an empty point list empties what is drawn.
                    ProjectedPoints = new List<PointCollection>();
                }
                // It is cleared even when the Full projection was skipped because the first ring
                // was empty.
                pendingUpdate = ProjectionUpdateLevel.None;
            }

            // The content is measured with unbounded space, so a path larger than the viewport is
            // not limited by it.
            Content.Measure(new Size(double.MaxValue, double.MaxValue));
            return map.ViewportSize;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new BaseAutomationPeer(this, "MapShape");
        }

        public void ProjectionUpdated(ProjectionUpdateLevel updateLevel)
        {
            // Levels accumulate by OR, so a Full request is not lost if a lesser one follows
            // before the next measure.
            if (updateLevel != ProjectionUpdateLevel.None)
            {
                this.InvalidateMeasure();
                this.InvalidateArrange();
                this.pendingUpdate |= updateLevel;
            }
        }

        /// <summary>
        /// Lets subclasses reach the wrapped shape to set its drawable data.
        /// </summary>
        protected System.Windows.Shapes.Shape EncapsulatedShape
        {
            get { return this.shape; }
        }

        public Brush Fill
        {
            get { return (Brush)shape.GetValue(Shape.FillProperty); }
            set { shape.SetValue(Shape.FillProperty, value); }
        }

        /// <summary>
        /// Each LocationCollection is one ring or line; assigning a new list requests a full
        /// reprojection.
        /// </summary>
        public IList<LocationCollection> Vertices
        {
            get { return (IList<LocationCollection>)(GetValue(LocationsProperty)); }
            set { SetValue(LocationsProperty, value); }
        }

        /// <summary>
        /// Forwards to the inherited property, so it applies to the whole control, unlike the
        /// stroke properties, which go to the shape.
        /// </summary>
        public double Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                base.Opacity = value;
            }
        }

        public Brush OpacityMask
        {
            get
            {
                return base.OpacityMask;
            }
            set
            {
                base.OpacityMask = value;
            }
        }

        public MapBase ParentMap
        {
            get
            {
                IProjectable parent = Parent as IProjectable;
                if (parent == null)
                {
                    throw new InvalidOperationException("Invalid MapBase");
                }

                return parent.ParentMap;
            }
        }

        public Brush Stroke
        {
            get { return (Brush)shape.GetValue(Shape.StrokeProperty); }
            set { shape.SetValue(Shape.StrokeProperty, value); }
        }

        public DoubleCollection StrokeDashArray
        {
            get { return (DoubleCollection)shape.GetValue(Shape.StrokeDashArrayProperty); }
            set { shape.SetValue(Shape.StrokeDashArrayProperty, value); }
        }

        public PenLineCap StrokeDashCap
        {
            get { return (PenLineCap)shape.GetValue(Shape.StrokeDashCapProperty); }
            set { shape.SetValue(Shape.StrokeDashCapProperty, value); }
        }

        public double StrokeDashOffset
        {
            get { return (double)shape.GetValue(Shape.StrokeDashOffsetProperty); }
            set { shape.SetValue(Shape.StrokeDashOffsetProperty, value); }
        }

        public PenLineCap StrokeEndLineCap
        {
            get { return (PenLineCap)shape.GetValue(Shape.StrokeEndLineCapProperty); }
            set { shape.SetValue(Shape.StrokeEndLineCapProperty, value); }
        }

        public PenLineJoin StrokeLineJoin
        {
            get { return (PenLineJoin)shape.GetValue(Shape.StrokeLineJoinProperty); }
            set { shape.SetValue(Shape.StrokeLineJoinProperty, value); }
        }

        public double StrokeMiterLimit
        {
            get { return (double)shape.GetValue(Shape.StrokeMiterLimitProperty); }
            set { shape.SetValue(Shape.StrokeMiterLimitProperty, value); }
        }

        public PenLineCap StrokeStartLineCap
        {
            get { return (PenLineCap)shape.GetValue(Shape.StrokeStartLineCapProperty); }
            set { shape.SetValue(Shape.StrokeStartLineCapProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)shape.GetValue(Shape.StrokeThicknessProperty); }
            set { shape.SetValue(Shape.StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// MeasureOverride assigns corner-relative points here and then reads element [0][0] back,
        /// so the getter must return what was set.
        /// </summary>
        public abstract IList<PointCollection> ProjectedPoints { get; set; }


    }
}
