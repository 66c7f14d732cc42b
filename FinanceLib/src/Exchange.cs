/*
 * Data holder naming an exchange with its description, MIC and API identifier.
 */
namespace FinanceLib
{
    public class Exchange
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public string MIC { get; set; }
        public string ApiId { get; set; }
    }
}
