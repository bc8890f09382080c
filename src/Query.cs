/*
 * Identifies a clicked chart segment by its version and a status of 0, 1 or 2.
 */
namespace StackedColumn
{
    public class Query
    {
        public int smellStatus { get; set; }
        public string version { get; set; }
    }
}
