/*
 * Fills a stacked column chart with smell counts for four versions, shows it, and attaches a query
 * delegate that reports the clicked segment in a message box. The chart then becomes the content
 * of a window run by a new WPF application.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace StackedColumn.Example
{
    /// <summary>
    /// Shows the chart for four versions in a window; clicking a segment names what was hit.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF windows and the Application object need a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            StackedColumn chart = new StackedColumn();
            chart.Title = "Code smells per version";
            chart.xLabel = "Version";
            chart.yLabel = "Smells";

            List<StackColumnSeries> data = new List<StackColumnSeries>
            {
                new StackColumnSeries { version = "1.0", smellsIntroduced = 12, smellsRemained = 0, smellsRemoved = 0 },
                new StackColumnSeries { version = "1.1", smellsIntroduced = 4, smellsRemained = 9, smellsRemoved = 3 },
                new StackColumnSeries { version = "1.2", smellsIntroduced = 6, smellsRemained = 8, smellsRemoved = 5 },
                new StackColumnSeries { version = "2.0", smellsIntroduced = 2, smellsRemained = 0, smellsRemoved = 10 }
            };
            chart.setChartData(data);
            chart.show();

            // The lookup assumes smellStatus is 0, 1 or 2 in this order; any other value throws
            // IndexOutOfRangeException when the message is built.
            string[] statuses = { "introduced", "remained", "removed" };
            chart.queryDelegate = q => MessageBox.Show("Version " + q.version + ", smells " + statuses[q.smellStatus]
                                                       + " (smellStatus " + q.smellStatus + ")");

            Window window = new Window();
            window.Title = "StackedColumn example";
            window.SizeToContent = SizeToContent.WidthAndHeight;
            window.Content = chart;
            // Run shows the window and blocks until the application shuts down.
            new Application().Run(window);
        }
    }
}
