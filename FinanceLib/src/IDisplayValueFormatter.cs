/*
 * Contract for formatting a stock, or a single nullable value, into display strings.
 */
#nullable disable

namespace FinanceLib
{
  public interface IDisplayValueFormatter
  {
    string ZeroValue { get; set; }
    bool ExcludeSigns { get; set; }
    void GenerateDisplayValues(Stock stock);
    string GenerateDisplayValue(double? value, string baseCode, bool displayZero);
  }
}
