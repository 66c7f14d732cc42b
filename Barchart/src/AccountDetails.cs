/*
 * Plain property classes holding an account-details response: company name, exchange access types
 * and enabled modules with monthly request counts, later copied into library types.
 */
namespace Barchart
{
    public class AccountDetails
    {
        public string CompanyName { get; set; }
        public Exchange[] Exchanges { get; set; }
        public EnabledModule[] EnabledModules { get; set; }
    }

    public class Exchange
    {
        public string ExchangeCode { get; set; }
        public string AccessType { get; set; }
    }

    public class EnabledModule
    {
        public string Name { get; set; }
        public int MonthlyRequests { get; set; }
        public string MonthName { get; set; }
    }
}
