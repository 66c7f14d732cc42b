/*
 * Plain data holders for an account's API access: a company name, the enabled modules with monthly
 * request counts, and the exchanges, each with an access type.
 */
using System.Collections.Generic;

namespace FinanceLib
{
    public class ApiAccessDetails
    {
        public string CompanyName { get; set; }
        public IList<EnabledModule> EnabledModules { get; set; }
        public IList<ExchangeAccess> Exchanges { get; set; }
    }

    public class ExchangeAccess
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
