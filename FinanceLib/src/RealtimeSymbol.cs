/*
 * Holds one symbol entry for realtime quotes, and reads and writes lists of them as
 * comma-separated text. Each line gives symbol, root, limit and base code. LoadRealtimeSymbols
 * builds entries through the property setters, defaults the limit to 1 and keeps only entries that
 * pass IsValid, while SaveRealtimeSymbols writes the same four columns back. Setters raise
 * PropertyChanged only when the value changes.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;

namespace FinanceLib
{

  /// <summary>
  /// For XML, Name is ignored and the other stored values become attributes of an Item element.
  /// </summary>
  [XmlRoot(ElementName = "Item")]
  public class RealtimeSymbol : INotifyPropertyChanged
  {
    private string _symbol;
    private string _name;
    private string _root;
    private string _baseCode;
    private int _limit;
    #region constructors
    public RealtimeSymbol()
    {
    }

    /// <summary>
    /// Copies values through the setters; a null source leaves every field at its default.
    /// </summary>
    public RealtimeSymbol(RealtimeSymbol symbol)
    {
      if (symbol == null)
        return;
      Symbol = symbol.Symbol;
      Root = symbol.Root;
      BaseCode = symbol.BaseCode;
      Limit = symbol.Limit;
      Name = symbol.Name;
      ExchangeCode = symbol.ExchangeCode;
    }

    #endregion

    [XmlAttribute(AttributeName = "symbol")]
    public string Symbol
    {
      get
      {
        return _symbol;
      }
      set
      {
        if (value != _symbol)
        {
          _symbol = value;
          NotifyPropertyChanged("Symbol");
        }
      }
    }

    [XmlAttribute(AttributeName = "root")]
    public string Root
    {
      get
      {
        return _root;
      }
      set
      {
        if (value != _root)
        {
          _root = value;
          NotifyPropertyChanged("Root");
        }
      }
    }

    [XmlAttribute(AttributeName = "baseCode")]
    public string BaseCode
    {
      get
      {
        return _baseCode;
      }
      set
      {
        if (value != _baseCode)
        {
          _baseCode = value;
          NotifyPropertyChanged("BaseCode");
        }
      }
    }

    [XmlAttribute(AttributeName = "limit")]
    public int Limit
    {
      get
      {
        return _limit;
      }
      set
      {
        if (value != _limit)
        {
          _limit = value;
          NotifyPropertyChanged("Limit");
        }
      }
    }

    [XmlIgnore]
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        if (value != _name)
        {
          _name = value;
          NotifyPropertyChanged("Name");
        }
      }
    }

    [XmlAttribute(AttributeName = "exchgCode")]
    public string ExchangeCode { get; set; }

    public bool IsFromRoot
    {
      get
      {
        return !string.IsNullOrEmpty(Root);
      }
    }

    /// <summary>
    /// Uses a whitespace test, while IsFromRoot uses an empty test, so a Root of a single space
    /// makes IsFromRoot true yet does not by itself make the entry valid.
    /// </summary>
    public bool IsValid()
    {
      if (string.IsNullOrWhiteSpace(Symbol) && string.IsNullOrWhiteSpace(Root))
        return false;
      return true;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    #region INotifyPropertyChanged
    protected void NotifyPropertyChanged(string propertyName)
    {
      // Reading the event into a local first keeps a handler removed on another thread from
      // leaving a null delegate between the check and the call.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

    #region implementation
    public RealtimeSymbol DeepCopy()
    {
      return new RealtimeSymbol(this);
    }

    public static ObservableCollection<RealtimeSymbol> LoadRealtimeSymbols(string fileName)
    {
      ObservableCollection<RealtimeSymbol> symbols;

      using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        using (var streamReader = new StreamReader(fileStream, System.Text.Encoding.Default))
        {
          symbols = new ObservableCollection<RealtimeSymbol>();
          String[] info = null;
          String line = "";
          while ((line = streamReader.ReadLine()) != null)
          {
            // For example, "ABC, R1 ,5,B" yields Symbol ABC, Root R1, Limit 5 and BaseCode B,
            // while "ABC,R1" yields Limit 1 and an empty BaseCode. Lines with fewer than two
            // fields are skipped.
            info = line.Split(new char[] { ',' });
            if (info.Length >= 2)
            {
              RealtimeSymbol symbol = new RealtimeSymbol
              {
                Symbol = info[0].Trim(),
                Root = info[1].Trim(),
                Limit = 1,
                BaseCode = info.Length > 3 ? info[3].Trim() : ""
              };
              if (info.Length >= 3)
              {
                // A blank third field keeps the default of 1; non-numeric text makes
                // Convert.ToInt32 throw, which ends the whole load.
                var limit = info[2].Trim();
                if (!string.IsNullOrWhiteSpace(limit))
                  symbol.Limit = Convert.ToInt32(limit);
              }

              if (symbol.IsValid())
                symbols.Add(symbol);
            }
          }
        }
      }
      return symbols;
    }
    #endregion

    public static bool SaveRealtimeSymbols(ObservableCollection<RealtimeSymbol> symbols, string fileName)
    {
      // The capacity is only an initial size hint. ExchangeCode and Name are not written, so they
      // are lost on a save and reload.
      StringBuilder sb = new StringBuilder(symbols.Count);
      foreach (RealtimeSymbol symbol in symbols)
      {
        sb.AppendLine(
            string.Format("{0},{1},{2},{3}", symbol.Symbol, symbol.Root, symbol.Limit, symbol.BaseCode)
          );
      }

      File.WriteAllText(fileName, sb.ToString());
      // Always true when reached; a write failure surfaces as an exception instead.
      return true;
    }

  }
}
