// Stand-in for the parts of the Bing Maps Silverlight Control that src/ calls and that a page
// hosting the shapes uses: a map with layers, its view and a Web Mercator projection. Nothing is
// drawn and no tiles are fetched.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Microsoft.Maps.MapControl.Common;
using Microsoft.Maps.MapControl.Core;

namespace Microsoft.Maps.MapControl
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public override bool Equals(object obj)
        {
            Location other = obj as Location;
            return other != null && other.Latitude == Latitude && other.Longitude == Longitude;
        }

        public override int GetHashCode()
        {
            return Latitude.GetHashCode() ^ Longitude.GetHashCode();
        }
    }

    public class LocationCollection : ObservableCollection<Location>
    {
    }

    public class Map : MapBase
    {
    }

    public class MapLayer : FrameworkElement, IProjectable
    {
        public MapLayer()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }

        public MapBase ParentMap
        {
            get { return Parent as MapBase; }
        }

        public void ProjectionUpdated(ProjectionUpdateLevel updateLevel)
        {
            foreach (IProjectable child in Children.OfType<IProjectable>())
            {
                child.ProjectionUpdated(updateLevel);
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Children.Measure(availableSize);
            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Children.Arrange(finalSize);
            return finalSize;
        }
    }
}

namespace Microsoft.Maps.MapControl.Common
{
    [Flags]
    public enum ProjectionUpdateLevel
    {
        None = 0,
        Linear = 1,
        Full = 2
    }
}

namespace Microsoft.Maps.MapControl.Core
{
    public interface IProjectable
    {
        MapBase ParentMap { get; }
        void ProjectionUpdated(ProjectionUpdateLevel updateLevel);
    }

    public class MapBase : Control
    {
        public MapBase()
        {
            Center = new Location(0, 0);
            ZoomLevel = 1;
            Mode = new MapMode(this);
            Children = new UIElementCollection(this);
        }

        /// <summary>
        /// Center and ZoomLevel change only through SetView in this stub, unlike the Bing Maps
        /// control, where both can also be set directly.
        /// </summary>
        public Location Center { get; private set; }
        public double ZoomLevel { get; private set; }
        public MapMode Mode { get; private set; }
        public UIElementCollection Children { get; private set; }

        public Size ViewportSize
        {
            get { return new Size(Width, Height); }
        }

        // A zoom is a full update, a move of the centre alone a linear one.
        public void SetView(Location center, double zoomLevel)
        {
            ProjectionUpdateLevel updateLevel = zoomLevel != ZoomLevel ? ProjectionUpdateLevel.Full : center.Equals(Center) ? ProjectionUpdateLevel.None : ProjectionUpdateLevel.Linear;
            Center = center;
            ZoomLevel = zoomLevel;
            foreach (IProjectable layer in Children.OfType<IProjectable>())
            {
                layer.ProjectionUpdated(updateLevel);
            }
        }

        public bool TryLocationToViewportPoint(Location location, out Point viewportPoint)
        {
            viewportPoint = Mode.LocationToViewportPoint(new[] { location }).Single();
            return true;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Children.Measure(ViewportSize);
            return ViewportSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Children.Arrange(ViewportSize);
            return finalSize;
        }
    }

    // Web Mercator: the world is 256 * 2^zoom pixels wide, and the map's centre sits in the
    // middle of its viewport.
    public class MapMode
    {
        private readonly MapBase map;

        internal MapMode(MapBase map)
        {
            this.map = map;
        }

        public IEnumerable<Point> LocationToViewportPoint(IEnumerable<Location> locations)
        {
            Point center = ToWorldPoint(map.Center);
            foreach (Location location in locations)
            {
                Point point = ToWorldPoint(location);
                yield return new Point(point.X - center.X + map.Width / 2, point.Y - center.Y + map.Height / 2);
            }
        }

        private Point ToWorldPoint(Location location)
        {
            double width = 256 * Math.Pow(2, map.ZoomLevel);
            double sinLatitude = Math.Sin(location.Latitude * Math.PI / 180);
            return new Point((location.Longitude + 180) / 360 * width, (0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI)) * width);
        }
    }
}

namespace Microsoft.Maps.MapControl.AutomationPeers
{
    public class BaseAutomationPeer : AutomationPeer
    {
        public BaseAutomationPeer(FrameworkElement element, string className)
        {
        }
    }
}
