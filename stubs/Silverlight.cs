// Stand-in for the parts of the Silverlight runtime that src/ calls: dependency properties,
// measure and arrange, and the Path geometry types. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows.Media;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height) : this()
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Rect
    {
        /// <summary>
        /// A negative width or height is stored as given in this stub, while Silverlight's Rect
        /// throws ArgumentException for one.
        /// </summary>
        public Rect(double x, double y, double width, double height) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            Callback = propertyChangedCallback;
        }

        internal PropertyChangedCallback Callback { get; private set; }
    }

    public class DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class DependencyProperty
    {
        private DependencyProperty()
        {
        }

        internal object DefaultValue { get; private set; }
        internal PropertyMetadata Metadata { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            DependencyProperty property = new DependencyProperty();
            property.DefaultValue = propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
            property.Metadata = typeMetadata;
            return property;
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object oldValue = GetValue(dp);
            values[dp] = value;
            if (!Equals(oldValue, value) && dp.Metadata != null && dp.Metadata.Callback != null)
            {
                dp.Metadata.Callback(this, new DependencyPropertyChangedEventArgs(oldValue, value));
            }
        }
    }

    public class UIElement : DependencyObject
    {
        internal Rect LayoutSlot { get; private set; }
        public Size DesiredSize { get; private set; }
        public bool UseLayoutRounding { get; set; }
        public double Opacity { get; set; } = 1;
        public Brush OpacityMask { get; set; }

        public void Measure(Size availableSize)
        {
            DesiredSize = MeasureCore(availableSize);
        }

        public void Arrange(Rect finalRect)
        {
            LayoutSlot = finalRect;
            ArrangeCore(new Size(finalRect.Width, finalRect.Height));
        }

        // Runs a whole measure pass and arrange pass from this element down.
        public void UpdateLayout()
        {
            Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Arrange(new Rect(0, 0, DesiredSize.Width, DesiredSize.Height));
        }

        // Every layout pass measures the whole tree, so nothing has to be queued here.
        public void InvalidateMeasure()
        {
        }

        public void InvalidateArrange()
        {
        }

        internal virtual Size MeasureCore(Size availableSize)
        {
            return new Size();
        }

        internal virtual void ArrangeCore(Size finalSize)
        {
        }

        protected virtual AutomationPeer OnCreateAutomationPeer()
        {
            return null;
        }
    }

    public class FrameworkElement : UIElement
    {
        public DependencyObject Parent { get; internal set; }
        /// <summary>
        /// Width and Height default to 0 here, unlike Silverlight, where an unset size is NaN;
        /// MapMode and ViewportSize read them directly, so a map without them set has an empty
        /// viewport in this stub.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// The available size goes straight to MeasureOverride, unlike Silverlight, which first
        /// applies Width, Height, their minimum and maximum, and Margin.
        /// </summary>
        internal override Size MeasureCore(Size availableSize)
        {
            return MeasureOverride(availableSize);
        }

        internal override void ArrangeCore(Size finalSize)
        {
            ArrangeOverride(finalSize);
        }

        protected virtual Size MeasureOverride(Size availableSize)
        {
            return new Size();
        }

        protected virtual Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                FrameworkElement element = value as FrameworkElement;
                if (element != null)
                {
                    element.Parent = this;
                }
            }
        }
    }

    // Children of a panel-like element; adding a child makes the owner its Parent.
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// A child that already has a parent is simply given the new owner in this stub, while
        /// Silverlight throws InvalidOperationException for it.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            FrameworkElement element = item as FrameworkElement;
            if (element != null)
            {
                element.Parent = owner;
            }
        }

        // Layout of a panel-like owner: every child measured with the same size, and arranged over
        // it from (0, 0).
        internal void Measure(Size availableSize)
        {
            foreach (UIElement child in this)
            {
                child.Measure(availableSize);
            }
        }

        internal void Arrange(Size finalSize)
        {
            foreach (UIElement child in this)
            {
                child.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
            }
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public static class LayoutInformation
    {
        public static Rect GetLayoutSlot(FrameworkElement element)
        {
            return element.LayoutSlot;
        }
    }
}

namespace System.Windows.Automation.Peers
{
    public class AutomationPeer
    {
    }
}

// src/ imports this namespace but calls nothing in it; one type makes it exist.
namespace System.Windows.Documents
{
    public class TextElement : DependencyObject
    {
    }
}

namespace System.Windows.Media
{
    public class Brush
    {
    }

    public class DoubleCollection : List<double>
    {
    }

    public class PointCollection : List<Point>
    {
    }

    public enum PenLineCap
    {
        Flat,
        Square,
        Round,
        Triangle
    }

    public enum PenLineJoin
    {
        Miter,
        Bevel,
        Round
    }

    public abstract class Geometry
    {
    }

    public class PathGeometry : Geometry
    {
        public PathGeometry()
        {
            Figures = new List<PathFigure>();
        }

        public List<PathFigure> Figures { get; private set; }
    }

    public class PathFigure
    {
        public PathFigure()
        {
            Segments = new List<PathSegment>();
        }

        public Point StartPoint { get; set; }
        public List<PathSegment> Segments { get; private set; }
    }

    public abstract class PathSegment
    {
    }

    public class PolyLineSegment : PathSegment
    {
        public PointCollection Points { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public static readonly DependencyProperty FillProperty = Register("Fill", typeof(Brush));
        public static readonly DependencyProperty StrokeProperty = Register("Stroke", typeof(Brush));
        public static readonly DependencyProperty StrokeDashArrayProperty = Register("StrokeDashArray", typeof(DoubleCollection));
        public static readonly DependencyProperty StrokeDashCapProperty = Register("StrokeDashCap", typeof(PenLineCap));
        public static readonly DependencyProperty StrokeDashOffsetProperty = Register("StrokeDashOffset", typeof(double));
        public static readonly DependencyProperty StrokeEndLineCapProperty = Register("StrokeEndLineCap", typeof(PenLineCap));
        public static readonly DependencyProperty StrokeLineJoinProperty = Register("StrokeLineJoin", typeof(PenLineJoin));
        public static readonly DependencyProperty StrokeMiterLimitProperty = Register("StrokeMiterLimit", typeof(double));
        public static readonly DependencyProperty StrokeStartLineCapProperty = Register("StrokeStartLineCap", typeof(PenLineCap));
        public static readonly DependencyProperty StrokeThicknessProperty = Register("StrokeThickness", typeof(double));

        private static DependencyProperty Register(string name, Type propertyType)
        {
            return DependencyProperty.Register(name, propertyType, typeof(Shape), null);
        }
    }

    public class Path : Shape
    {
        public Geometry Data { get; set; }

        // The size of the bounds of the geometry's points, measured from (0, 0).
        protected override Size MeasureOverride(Size availableSize)
        {
            Size size = new Size();
            PathGeometry geometry = Data as PathGeometry;
            if (geometry != null)
            {
                foreach (PathFigure figure in geometry.Figures)
                {
                    foreach (Point point in figure.Segments.OfType<PolyLineSegment>().SelectMany(s => s.Points).Prepend(figure.StartPoint))
                    {
                        size.Width = Math.Max(size.Width, point.X);
                        size.Height = Math.Max(size.Height, point.Y);
                    }
                }
            }
            return size;
        }
    }
}
