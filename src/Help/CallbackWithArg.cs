/*
 * A single-list version of the callback for handlers that take one argument. It has the same no-op
 * start, the same switch to per-handler calls after the first exception, and the same trimming
 * back to the first entry, but no permanent list and a public error flag.
 */
using System;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Help
{
  public class CallbackWithArg<T>
  {
    private readonly string _name;
    /// <summary>
    /// Because this is public, callers can read it or reset it to go back to a single combined
    /// call.
    /// </summary>
    public bool HasThrownError = false;
    private event Action<T> Event = t => {};

    public CallbackWithArg(string name) => this._name = name;

    public void CallMyEvent(T eventArg)
    {
      if (this.Event == null)
        return;
      if (!HasThrownError)
      {
        try
        {
          // Every handler receives the same eventArg.
          this.Event(eventArg);
        }
        catch (Exception ex)
        {
          HasThrownError = true;
          AdvLogger.LogException(
            $"Unhandled exception somewhere in the {this._name} event. We will try catch every call from now on.",
            ex, LogOptions._AlertDevInGame);
        }
      }
      else
      {
        foreach (Action<T> action in this.Event.GetInvocationList())
        {
          try
          {
            action(eventArg);
          }
          catch (Exception ex)
          {
            AdvLogger.LogException(
              $"Unhandled exception in the {this._name} event {action.Method.Name}", ex,
              LogOptions._AlertDevInGame);
          }
        }
      }
    }

    /// <summary>
    /// Trims the list in the same way as the parameterless callback: it keeps the first delegate,
    /// returns and accumulates the extra count, and logs the full list.
    /// </summary>
    public int ClearInvocations(ref int callbacksRemoved)
    {
      Delegate[] invocationList = this.Event.GetInvocationList();
      int extraInvocations = invocationList.Length - 1;
      if (invocationList.Length > 1)
      {
        callbacksRemoved += invocationList.Length - 1;
        string message =
          $"Event {this._name} has {(invocationList.Length - 1).ToString()} unexpected invocations on it " +
          Strings.CommaSeparate(invocationList,
            (Func<Delegate, string>) (t => $"\n{t.Method.ToString()} ({t.Target})"), true);
        for (int index = 1; index < invocationList.Length; ++index)
          this.Event -= (Action<T>) invocationList[index];
        AdvLogger.LogWarning(message, LogOptions._AlertDevInGame);
      }
      return extraInvocations;
    }

    /// <summary>
    /// With no permanent option, any registered handler can later be removed with UnregWithEvent.
    /// </summary>
    public void RegWithEvent(Action<T> myAction) => this.Event += myAction;

    public void UnregWithEvent(Action<T> myAction) => this.Event -= myAction;
  }
}
