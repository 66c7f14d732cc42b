/*
 * Serializable record of one dated value together with its previous value, exposed as
 * data-contract members.
 */
using System;
using System.Runtime.Serialization;

#nullable disable

namespace FinanceLib
{
  [Serializable]
  [DataContract]
  public class StockDataPoint
  {
    [DataMember]
    public double Value { get; set; }
    [DataMember]
    public double Previously { get; set; }
    [DataMember]
    public DateTime ValueDate { get; set; }
  }
}
