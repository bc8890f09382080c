/*
 * Holds one version's three counts, which the chart stacks from the bottom up as introduced,
 * remained, then removed.
 */
namespace StackedColumn
{
    public class StackColumnSeries
    {
        public string version { get; set; }
        public int smellsIntroduced { get; set; }
        public int smellsRemained { get; set; }
        public int smellsRemoved { get; set; }
    }
}
