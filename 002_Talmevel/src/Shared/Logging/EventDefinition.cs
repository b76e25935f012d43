using System;

namespace Talmevel.Shared.Logging
{
  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1>
      : Talmevel.LoggerLib.EventDefinitionBase
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1)
    {
      // Message is a composite format string where {0} takes item1. A placeholder with a higher
      // index causes string.Format to throw a FormatException.
      return string.Format(this.Message, item1);
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1)
    {
      // This builds the exception but does not throw it, so the caller must throw the returned
      // object.
      return new Exception(GetFormattedMessage(item1));
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, Exception innerException)
    {
      // The inner exception is attached unchanged, which keeps its original stack trace.
      return new Exception(GetFormattedMessage(item1), innerException);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2>
      : Talmevel.LoggerLib.EventDefinitionBase
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2)
    {
      // Placeholders {0} and {1} map to item1 and item2 in that order. A higher index throws a
      // FormatException.
      return string.Format(this.Message, item1, item2);
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2)
    {
      // This builds the exception but does not throw it, so the caller must throw the returned
      // object.
      return new Exception(GetFormattedMessage(item1, item2));
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="innerException"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, Exception innerException)
    {
      return new Exception(GetFormattedMessage(item1, item2), innerException);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3>
      : Talmevel.LoggerLib.EventDefinitionBase
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3)
    {
      // Placeholders {0} to {2} map to the items in order. A higher index throws a
      // FormatException.
      return string.Format(this.Message, item1, item2, item3);
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, TItem3 item3)
    {
      return new Exception(GetFormattedMessage(item1, item2, item3));
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="innerException"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, TItem3 item3, Exception innerException)
    {
      return new Exception(GetFormattedMessage(item1, item2, item3), innerException);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3, TItem4>
      : Talmevel.LoggerLib.EventDefinitionBase
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4)
    {
      // Placeholders {0} to {3} map to the items in order. A higher index throws a
      // FormatException.
      return string.Format(this.Message, item1, item2, item3, item4);
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4)
    {
      return new Exception(GetFormattedMessage(item1, item2, item3, item4));
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="innerException"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, Exception innerException)
    {
      return new Exception(GetFormattedMessage(item1, item2, item3, item4), innerException);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5>
      : Talmevel.LoggerLib.EventDefinitionBase
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5)
    {
      // Placeholders {0} to {4} map to the items in order. A higher index throws a
      // FormatException.
      return string.Format(this.Message, item1, item2, item3, item4, item5);
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5)
    {
      return new Exception(GetFormattedMessage(item1, item2, item3, item4, item5));
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <param name="innerException"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, Exception innerException)
    {
      return new Exception(GetFormattedMessage(item1, item2, item3, item4, item5), innerException);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>
      : Talmevel.LoggerLib.EventDefinitionBase
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <param name="item6"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6)
    {
      // Placeholders {0} to {5} map to the items in order. A higher index throws a
      // FormatException.
      return string.Format(this.Message, item1, item2, item3, item4, item5, item6);
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <param name="item6"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6)
    {
      return new Exception(GetFormattedMessage(item1, item2, item3, item4, item5, item6));
    }

    /// <summary>
    /// Returns an exception constructed with the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <param name="item6"></param>
    /// <param name="innerException"></param>
    /// <returns></returns>
    public Exception ToException(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, Exception innerException)
    {
      return new Exception(GetFormattedMessage(item1, item2, item3, item4, item5, item6), innerException);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>
      : Talmevel.LoggerLib.EventDefinition
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <param name="item6"></param>
    /// <param name="item7"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7)
    {
      // Placeholders {0} to {6} map to the items in order. This overload has no ToException
      // helper.
      return string.Format(this.Message, item1, item2, item3, item4, item5, item6, item7);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>
      : Talmevel.LoggerLib.EventDefinition
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <param name="item6"></param>
    /// <param name="item7"></param>
    /// <param name="item8"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8)
    {
      // Placeholders {0} to {7} map to the items in order. A higher index throws a
      // FormatException.
      return string.Format(this.Message, item1, item2, item3, item4, item5, item6, item7, item8);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>
      : Talmevel.LoggerLib.EventDefinition
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <param name="item6"></param>
    /// <param name="item7"></param>
    /// <param name="item8"></param>
    /// <param name="item9"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9)
    {
      // Placeholders {0} to {8} map to the items in order. A higher index throws a
      // FormatException.
      return string.Format(this.Message, item1, item2, item3, item4, item5, item6, item7, item8, item9);
    }
  }

  /// <summary>
  /// Defines a logging event; allows compact event logging with a well-known format and id
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>
      : Talmevel.LoggerLib.EventDefinition
  {
    /// <summary>
    /// When no category is given, Category.Default is used.
    /// </summary>
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    /// <summary>
    /// Returns the event message with the given parameters
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <param name="item3"></param>
    /// <param name="item4"></param>
    /// <param name="item5"></param>
    /// <param name="item6"></param>
    /// <param name="item7"></param>
    /// <param name="item8"></param>
    /// <param name="item9"></param>
    /// <param name="item10"></param>
    /// <returns></returns>
    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10)
    {
      // Placeholders {0} to {9} map to the items in order. A higher index throws a
      // FormatException.
      return string.Format(this.Message, item1, item2, item3, item4, item5, item6, item7, item8, item9, item10);
    }
  }
  /// <summary>
  /// Defines a logging event with eleven items, the largest form Logger.LogSafe takes.
  /// </summary>
  public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>
      : Talmevel.LoggerLib.EventDefinition
  {
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev)
        : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
    {
    }
    internal EventDefinition(int id, string message, Talmevel.LoggerLib.Severity sev, Talmevel.LoggerLib.Category category)
        : base(id, message, sev, category)
    {
    }

    public string GetFormattedMessage(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, TItem11 item11)
    {
      return string.Format(this.Message, item1, item2, item3, item4, item5, item6, item7, item8, item9, item10, item11);
    }
  }
}
