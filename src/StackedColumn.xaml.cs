/*
 * Draws a stacked column chart of per-version counts onto chartGrid and reports clicks on a column
 * segment through queryDelegate. setChartData stores the series and rebuilds objToDraw in a fixed
 * order: axis lines, x ticks, y ticks and labels, then three stacked rectangles per series. The
 * column step comes last because it reads xAxisCordinates, yPtInterval and yAxisMax, which the
 * axis steps set. show must follow; it clears chartGrid and adds the labels and then the shapes.
 * Hovering swaps a segment's brushes for a purple highlight until the mouse leaves, and each
 * segment carries a Query in its Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace StackedColumn
{
    /// <summary>
    /// Interaction logic for StackedColumn.xaml
    /// </summary>
    public partial class StackedColumn : UserControl
    {
        /// <summary>
        /// Receives the Query of the clicked segment.
        /// </summary>
        public delegate void InvokeQuery(Query q);

        private List<StackColumnSeries> chartData;
        /// <summary>
        /// Caps the number of series: it sizes the x arrays, and prepareXaxisArray throws when the
        /// data has more.
        /// </summary>
        private const int MAX_ALLOWED_RECORDS = 10;
        private const int MAX_INTERVALS = 4;

        private const int HEIGHT = 300;
        private const int WIDTH = 400;

        /// <summary>
        /// The x-axis runs from (5, 290) to (350, 290). YBASE is its height and XBASE is the x of
        /// the first column tick.
        /// </summary>
        private const double XX1 = 5;
        private const double XY1 = 290;
        private const double XX2 = 350;
        private const double XY2 = 290;

        /// <summary>
        /// The y-axis runs from (10, 295) up to (10, 20), and YY2 is the top used to space the y
        /// ticks.
        /// </summary>
        private const double YX1 = 10;
        private const double YY1 = 295;
        private const double YX2 = 10;
        private const double YY2 = 20;

        private const double XBASE = 35;
        private const double YBASE = 290;


        //axis
        private double[] yAxisData = new double[MAX_INTERVALS];
        private string[] xAxisData = new string[MAX_ALLOWED_RECORDS];

        private double[] xAxisCordinates = new double[MAX_ALLOWED_RECORDS];
        private double[] yAxisCordinates = new double[MAX_ALLOWED_RECORDS];

        private string[] yAxisIntervals = new string[MAX_INTERVALS];
        private double yAxisMax;
        private double yAxisMin;

        private int yPtInterval;
        private int xPtInterval;

        private const int COLWIDTH = 26;
        private const int STROKE_THICKNESS = 2;

        private const string RED_BOARDER = "#FFcb4335";
        private const string ORANGE_BOARDER = "#FFF39c12";
        private const string GREEN_BOARDER = "#FF28B463";

        /// <summary>
        /// These are shared by every rectangle, so the restore on leave depends on enter and leave
        /// alternating for one rectangle at a time.
        /// </summary>
        private Brush oldStrokeBrush; // store old rectangle stroke before change
        private Brush oldFillBrush; // store old rectangle fill before change

        private Brush highlightFill;
        private Brush highlightStroke;

        /// <summary>
        /// Holds the axis lines, ticks and column segments that setChartData builds and show adds
        /// to chartGrid.
        /// </summary>
        private List<Shape> objToDraw = new List<Shape>();

        public string yLabel
        {
            get { return (string)GetValue(yLabelProperty); }
            set { SetValue(yLabelProperty, value); }
        }
        public static readonly DependencyProperty yLabelProperty =
            DependencyProperty.Register("yLabel", typeof(string), typeof(StackedColumn),
                                            new PropertyMetadata("Y-Axis"));

        public string xLabel
        {
            get { return (string)GetValue(xLabelProperty); }
            set { SetValue(xLabelProperty, value); }
        }
        public static readonly DependencyProperty xLabelProperty =
            DependencyProperty.Register("xLabel", typeof(string), typeof(StackedColumn),
                                            new PropertyMetadata("X-Axis"));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(StackedColumn),
                                            new PropertyMetadata("Title"));

        public InvokeQuery queryDelegate { get; set; }

        public StackedColumn()
        {
            InitializeComponent();

            // Lets bindings in the control's markup resolve against its own yLabel, xLabel and
            // Title properties.
            DataContext = this;
        }
        /// <summary>
        /// Builds all shapes from the data, replacing those of an earlier call. show must be
        /// called afterwards to put them on the canvas.
        /// </summary>
        public void setChartData(List<StackColumnSeries> chartData)
        {
            this.chartData = chartData;
            // Clearing first keeps shapes from an earlier data set out of the next show.
            objToDraw.Clear();
            prepareToDraw();

        }
        private void prepareToDraw()
        {
            highlightFill = getBrush(255, 195, 155, 211, 155, 89, 182);
            highlightStroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#9B59B6");

            prepareAxis();
            prepareXaxis();
            prepareYaxis();
            prepareColumns();

        }
        private void prepareXaxis()
        {
            prepareXaxisArray();
            // Spreads the ticks evenly over the 315 pixels from XBASE to the end of the axis. Five
            // series give 63 pixels, with ticks at 35, 98, 161, 224 and 287.
            xPtInterval = (int)((XX2 - XBASE) / chartData.Count);

            //ticks
            for (int i = 0; i < chartData.Count; i++)
            {
                xAxisCordinates[i] = XBASE + xPtInterval * i;
                // Each tick reaches 2 pixels above and 2 pixels below the axis at the column's
                // centre x.
                MyLine line = new MyLine(new Point(xAxisCordinates[i], YBASE - 2),
                                        new Point(xAxisCordinates[i], YBASE + 2));
                objToDraw.Add(line);
            }
        }
        private void prepareColumns()
        {
            int i = 0;
            // The top tick (3 intervals up) marks yAxisMax. With yPtInterval 67 and a largest
            // total of 20, pixelsPerSmell is 201 / 20 = 10.05. When every count is zero there is
            // nothing to scale, and pixelsPerSmell 0 draws no segment.
            double pixelsPerSmell = yAxisMax > yAxisMin ? yPtInterval * 3 / (yAxisMax - yAxisMin) : 0;

            foreach (StackColumnSeries series in chartData)
            {
                // Each top is the y coordinate of a running total. With 10.05 pixels per smell and
                // counts of 4, 6 and 10, the tops are 249.8, 189.5 and 89, so the stack reaches
                // the top tick.
                double introducedTop = Math.Abs(YBASE - series.smellsIntroduced * pixelsPerSmell);
                double remainedTop = Math.Abs(YBASE - (series.smellsRemained + series.smellsIntroduced) * pixelsPerSmell);
                double removedTop = Math.Abs(YBASE - (series.smellsRemoved + series.smellsRemained + series.smellsIntroduced) * pixelsPerSmell);

                //column 3
                SolidColorBrush strokeBrush1 = (SolidColorBrush)new BrushConverter().ConvertFrom(RED_BOARDER);
                LinearGradientBrush fillBrush1 = getBrush(255, 241, 148, 138, 203, 67, 53);
                // prepareAColumn takes the segment height second and its top y third. Here the
                // height is the introduced count times pixelsPerSmell, which is 40.2 in the
                // example.
                prepareAColumn(xAxisCordinates[i], YBASE - introducedTop, introducedTop, strokeBrush1, fillBrush1, series.version, 0);

                //column 2
                strokeBrush1 = (SolidColorBrush)new BrushConverter().ConvertFrom(ORANGE_BOARDER);
                fillBrush1 = getBrush(255, 250, 215, 160, 243, 156, 18);
                // The status 1 segment sits on the status 0 segment: its height is 249.8 - 189.5 =
                // 60.3, starting at y 189.5.
                prepareAColumn(xAxisCordinates[i], introducedTop - remainedTop, remainedTop, strokeBrush1, fillBrush1, series.version, 1);

                //column 1
                strokeBrush1 = (SolidColorBrush)new BrushConverter().ConvertFrom(GREEN_BOARDER);
                fillBrush1 = getBrush(255, 171, 235, 198, 40, 180, 99);
                // The status 2 segment spans from remainedTop up to removedTop, 100.5 pixels in
                // the example, and its top is the top of the whole column.
                prepareAColumn(xAxisCordinates[i], remainedTop - removedTop, removedTop, strokeBrush1, fillBrush1, series.version, 2);

                i++;
            }
        }
        private void prepareAColumn(double x, double height, double y, SolidColorBrush strokeBrush, LinearGradientBrush fillBrush, string version, int smellStatus)
        {
            // A zero count produces no rectangle, so that status has no click target for the
            // version.
            if (height <= 0)
                return;

            Rectangle column = new Rectangle();
            column.Height = Math.Abs(height);
            column.Width = COLWIDTH;
            // COLWIDTH / 2 is integer division and gives 13, which centres the 26-pixel column on
            // its tick. The top margin places the segment at y.
            column.Margin = new Thickness(x - COLWIDTH / 2, y, 0, 0);
            column.Fill = fillBrush;
            column.Stroke = strokeBrush;
            column.StrokeThickness = STROKE_THICKNESS;


            column.MouseEnter += rectangle_MouseEnter;
            column.MouseLeave += rectangle_MouseLeave;
            column.MouseUp += rectangle_MouseUp;

            // The Tag lets the click handler report which version and status was clicked without a
            // lookup.
            Query q = new Query();
            q.version = version;
            q.smellStatus = smellStatus;
            column.Tag = q;

            objToDraw.Add(column);
        }
        // Event hnadler for mouse up event on rectangle
        void rectangle_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // With no delegate assigned, clicks do nothing. This handler is attached only to
            // rectangles built here, so the Tag is always a Query.
            if (queryDelegate != null)
                queryDelegate((sender as Rectangle).Tag as Query);
        }
        // Event hnadler for mouse leave from
        // rectangle
        void rectangle_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Rectangle rect = (sender as Rectangle);
            rect.Stroke = oldStrokeBrush;
            rect.Fill = oldFillBrush;

        }
        // Event hnadler for mouse enter on rectangle
        void rectangle_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Rectangle rect = (sender as Rectangle);

            // Store brushes of rectangle
            oldStrokeBrush = rect.Stroke;
            oldFillBrush = rect.Fill;

            // Change the fill and stroke of the
            // rectangle under mouse
            rect.Fill = highlightFill;
            rect.Stroke = highlightStroke;
        }
        private void prepareXaxisArray()
        {
            int idx = 0;
            foreach (StackColumnSeries series in chartData)
            {
                // Throws on the eleventh series, before anything would be written past the
                // ten-slot x arrays.
                if (idx == MAX_ALLOWED_RECORDS)
                {
                    throw new ArgumentOutOfRangeException();
                }
                xAxisData[idx] = series.version;
                idx++;
            }
        }
        private void prepareYaxis()
        {
            prepareYaxisArray();
            setYaxisMax();
            setYaxisMin();

            // Three equal steps cover the range from min to max. A maximum of 20 gives steps of
            // 6.667, so the labels round to 0, 7, 13 and 20.
            double increment = (yAxisMax - yAxisMin) / (MAX_INTERVALS - 1);

            for (int i = 0; i < MAX_INTERVALS; i++)
            {
                yAxisIntervals[i] = Math.Round((yAxisMin + increment * i), MidpointRounding.AwayFromZero).ToString();
            }

            // Places the ticks 67 pixels apart, since (290 - 20) / 4 is truncated. The ticks sit
            // at y 290, 223, 156 and 89, so the top tick is lower than the axis end at 20.
            yPtInterval = (int)((YBASE - YY2) / MAX_INTERVALS);

            for (int i = 0; i < MAX_INTERVALS; i++)
            {
                // Each tick crosses the y-axis from x 8 to x 12.
                MyLine line = new MyLine(new Point(YX1 - 2, YBASE - yPtInterval * i),
                                        new Point(YX1 + 2, YBASE - yPtInterval * i));
                objToDraw.Add(line);
            }
        }
        private void setYaxisMin()
        {
            yAxisMin = 0;
        }
        private void setYaxisMax()
        {
            // Starting from 0 keeps the maximum non-negative. The largest column total becomes the
            // top label.
            double ymax = 0;
            foreach (StackColumnSeries series in chartData)
            {
                int total = series.smellsIntroduced + series.smellsRemained + series.smellsRemoved;

                if (total > ymax)
                {
                    ymax = total;
                }
            }

            yAxisMax = ymax;
        }
        private void prepareAxis()
        {
            MyLine xaxis = new MyLine(new Point(XX1, XY1), new Point(XX2, XY2));
            MyLine yAxis = new MyLine(new Point(YX1, YY1), new Point(YX2, YY2));
            objToDraw.Add(xaxis);
            objToDraw.Add(yAxis);
        }


        /// <summary>
        /// Builds a diagonal gradient from the top-left colour to the bottom-right colour, with
        /// both colours sharing the same alpha.
        /// </summary>
        private static LinearGradientBrush getBrush(
                byte alpha,
                byte r1, byte g1, byte b1,
                byte r2, byte g2, byte b2)
        {
            LinearGradientBrush fillBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1)
            };

            GradientStop colStart = new GradientStop();
            colStart.Color = Color.FromArgb(alpha, r1, g1, b1);
            colStart.Offset = 0;

            GradientStop colEnd = new GradientStop();
            colEnd.Color = Color.FromArgb(alpha, r2, g2, b2);
            colEnd.Offset = 1;

            fillBrush.GradientStops.Add(colStart);
            fillBrush.GradientStops.Add(colEnd);

            return fillBrush;
        }
        private void prepareYaxisArray()
        {
            int idx = 0;
            foreach (StackColumnSeries series in chartData)
            {
                idx++;
            }
        }
        public void show()
        {
            // Removes the labels and shapes of an earlier show, so the chart can be drawn anew.
            chartGrid.Children.Clear();

            // The -40 left margin puts each label to the left of the axis, and the -10 top offset
            // lifts the text so it straddles its tick.
            for (int i = 0; i < MAX_INTERVALS; i++)
            {
                TextBlock txt = new TextBlock();
                txt.Text = yAxisIntervals[i];
                txt.FontSize = 14;

                txt.Margin = new Thickness(-40, YBASE - yPtInterval * i - 10, 0, 0);

                chartGrid.Children.Add(txt);
            }

            // chartData must have been set by setChartData first; otherwise this loop fails on a
            // null list.
            for (int i = 0; i < chartData.Count; i++)
            {
                TextBlock txt = new TextBlock();
                txt.Text = xAxisData[i];
                txt.FontSize = 14;

                // Shifting the label left by 3 pixels per character roughly centres the version
                // text under its tick, 2 pixels below the axis.
                txt.Margin = new Thickness(XBASE + xPtInterval * i - txt.Text.Length * 3, YBASE + 2, 0, 0);

                chartGrid.Children.Add(txt);
            }

            // The shapes are added after the labels, so they draw over them where the two overlap.
            foreach (Shape shape in objToDraw)
            {
                chartGrid.Children.Add(shape);
            }
        }
    }
}
