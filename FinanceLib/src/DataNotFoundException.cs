/*
 * Exception for missing data that can also carry the stock symbol involved. Only the two
 * constructors taking a symbol set it, so after any other constructor StockSymbol returns null.
 */
using System;
using System.Runtime.Serialization;

namespace FinanceLib
{

  public class DataNotFoundException : Exception
  {
    public DataNotFoundException()
    {
    }

    public DataNotFoundException(string message)
      : base(message)
    {
    }

    public DataNotFoundException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected DataNotFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// The second string is the symbol, not extra message text; only the first string reaches the
    /// base message.
    /// </summary>
    public DataNotFoundException(string message, string stockSymbol)
      : base(message)
    {
      this._stockSymbol = stockSymbol;
    }

    public DataNotFoundException(string message, string stockSymbol, Exception inner)
      : base(message, inner)
    {
      this._stockSymbol = stockSymbol;
    }

    private readonly string _stockSymbol;

    public string StockSymbol
    {
      get
      {
        return this._stockSymbol;
      }
    }
  }
}
