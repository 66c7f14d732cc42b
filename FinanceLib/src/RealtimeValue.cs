/*
 * Observable holder for one symbol's live quote: current and previous value and change, their
 * display strings, and identifying codes. Most setters raise PropertyChanged only when the new
 * value differs, so bindings refresh on real updates. BaseCode, LookupSymbol and Root are plain
 * auto-properties that raise nothing.
 */
using System.ComponentModel;

namespace FinanceLib
{
  public class RealtimeValue : INotifyPropertyChanged
  {
    private string _symbol;
    private string _name;
    private string _exchgCode;
    #region implementation


    private string _displayValue;
    private string _displayChange;
    /// <summary>
    /// The previous value and change are kept alongside the current ones but are set separately;
    /// nothing here shifts the current value into them.
    /// </summary>
    private double _value;
    private double _preValue;
    private double _change;
    private double _preChange;
    #endregion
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

    public string DisplayValue
    {
      get
      {
        return _displayValue;
      }
      set
      {
        if (value != _displayValue)
        {
          _displayValue = value;
          NotifyPropertyChanged("DisplayValue");
        }
      }
    }

    public string DisplayChange
    {
      get
      {
        return _displayChange;
      }
      set
      {
        if (value != _displayChange)
        {
          _displayChange = value;
          NotifyPropertyChanged("DisplayChange");
        }
      }
    }

    public double Value
    {
      get
      {
        return _value;
      }
      set
      {
        // With doubles, assigning NaN always raises the event, since NaN never equals itself,
        // while 0.0 and -0.0 compare equal and raise nothing.
        if (value != _value)
        {
          _value = value;
          NotifyPropertyChanged("Value");
        }
      }
    }

    public double PreviousValue
    {
      get
      {
        return _preValue;
      }
      set
      {
        if (value != _preValue)
        {
          _preValue = value;
          NotifyPropertyChanged("PreviousValue");
        }
      }
    }

    public double Change
    {
      get
      {
        return _change;
      }
      set
      {
        if (value != _change)
        {
          _change = value;
          NotifyPropertyChanged("Change");
        }
      }
    }

    public double PreviousChange
    {
      get
      {
        return _preChange;
      }
      set
      {
        if (value != _preChange)
        {
          _preChange = value;
          NotifyPropertyChanged("PreviousChange");
        }
      }
    }

    /// <summary>
    /// Changing BaseCode, LookupSymbol or Root does not notify listeners, so a bound view keeps
    /// showing the old value until something else refreshes it.
    /// </summary>
    public string BaseCode { get; set; }

    public string ExchangeCode
    {
      get
      {
        return _exchgCode;
      }
      set
      {
        if (value != _exchgCode)
        {
          _exchgCode = value;
          NotifyPropertyChanged("ExchangeCode");
        }
      }
    }

    public string LookupSymbol { get; set; }
    public string Root { get; set; }

    /// <summary>
    /// True for any non-empty Root, including whitespace.
    /// </summary>
    public bool IsFromRoot
    {
      get
      {
        return !string.IsNullOrEmpty(Root);
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    #region INotifyPropertyChanged
    protected void NotifyPropertyChanged(string propertyName)
    {
      // Copying to a local avoids a null call if the last handler unsubscribes between the check
      // and the invocation.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
  }
}
