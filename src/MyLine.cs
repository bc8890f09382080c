/*
 * Draws a straight segment between two fixed points as a WPF shape with a one-pixel black stroke.
 * The constructor stores the points, and DefiningGeometry builds a new StreamGeometry from them
 * each time WPF reads it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;


namespace StackedColumn
{
    class MyLine : Shape
    {
        private Point point1, point2;

        public MyLine(Point point1, Point point2)
        {
            this.point1 = point1;
            this.point2 = point2;

            this.Fill = (SolidColorBrush)new BrushConverter().ConvertFrom("#4386D8");
            this.Stroke = Brushes.Black;
            this.StrokeThickness = 1;
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                StreamGeometry geometry = new StreamGeometry();
                geometry.FillRule = FillRule.EvenOdd;

                using (StreamGeometryContext context = geometry.Open())
                {
                    this.DrawGeometry(context);
                }

                // Freezing makes the returned geometry read-only, so WPF does not have to track
                // changes to it.
                geometry.Freeze();
                return geometry;
            }
        }

        private void DrawGeometry(StreamGeometryContext context)
        {
            // The figure has only one segment, from point1 to point2.
            context.BeginFigure(point1, true /* is filled */, true /* is closed */);
            context.LineTo(point2, true /* is stroked */, true /* is smooth join */);
        }
    }
}
