/*
 * Holds two lists of parameterless handlers, a mutable one and a permanent one, and calls them so
 * that a failing handler is logged and not thrown to the caller. Each list switches, after its
 * first exception, from one combined call to calling each handler inside its own try block. The
 * mutable list runs first, then the permanent one, in every CallMyEvent. ClearInvocations and
 * UnregWithEvent act only on the mutable list, so the permanent list can only grow, through
 * RegWithEvent.
 */
using System;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Help
{
  public class Callback
  {
    private readonly string _name;
    /// <summary>
    /// Starting with a no-op means the first entry of the invocation list is the one
    /// ClearInvocations keeps.
    /// </summary>
    private event System.Action Event = () => {};
    private event System.Action Permanent = () => {};
    /// <summary>
    /// No member clears these flags, so once a list has failed it stays in per-handler mode for the
    /// life of the object.
    /// </summary>
    private bool EventHasThrownError = false;
    private bool PermanentHasThrownError = false;

    public Callback(string name) => this._name = name;

    public void CallMyEvent()
    {
      if (this.Event != null)
      {
        if (!EventHasThrownError)
        {
          try
          {
            // As a single combined call, an exception skips every handler after the failing one
            // for that call.
            this.Event();
          }
          catch (Exception ex)
          {
            EventHasThrownError = true;
            AdvLogger.LogException(
              $"Unhandled exception somewhere in the {this._name} mutable event. We will call each event individually from now on.",
              ex, LogOptions.PopupDev | LogOptions.FailTesting | LogOptions.HudDev);
          }
        }
        else
        {
          // Each handler has its own try block, so one failure no longer stops the handlers after
          // it.
          foreach (System.Action action in this.Event.GetInvocationList())
          {
            try
            {
              action();
            }
            catch (Exception ex)
            {
              AdvLogger.LogException(
                $"Unhandled exception in the {this._name} mutable event {action.Method.Name}", ex,
                LogOptions.PopupDev | LogOptions.FailTesting | LogOptions.HudDev);
            }
          }
        }
      }

      // The permanent list runs even if the mutable list threw or logged errors.
      if (this.Permanent == null)
        return;

      if (!PermanentHasThrownError)
      {
        try
        {
          this.Permanent();
        }
        catch (Exception ex)
        {
          PermanentHasThrownError = true;
          AdvLogger.LogException(
            $"Unhandled exception somewhere in the {this._name} permanent event. We will call each event individually from now on.",
            ex, LogOptions.PopupDev | LogOptions.FailTesting | LogOptions.HudDev);
        }
      }
      else
      {
        foreach (System.Action action in this.Permanent.GetInvocationList())
        {
          try
          {
            action();
          }
          catch (Exception ex)
          {
            PermanentHasThrownError = true;
            AdvLogger.LogException(
              $"Unhandled exception in the {this._name} permanent event {action.Method.Name}", ex,
              LogOptions.PopupDev | LogOptions.FailTesting | LogOptions.HudDev);
          }
        }
      }
    }

    /// <summary>
    /// Returns the number of handlers beyond the first. When there are any, it removes them, adds
    /// that number to callbacksRemoved and logs a warning that lists the whole invocation list.
    /// With only the initial no-op registered it returns 0.
    /// </summary>
    public int ClearInvocations(ref int callbacksRemoved)
    {
      Delegate[] invocationList = this.Event.GetInvocationList();
      int extraInvocations = invocationList.Length - 1;
      if (invocationList.Length > 1)
      {
        callbacksRemoved += invocationList.Length - 1;
        string message =
          $"Event {this._name} has {(invocationList.Length - 1).ToString()} unexpected invocations on it: " +
          Strings.CommaSeparate(invocationList,
            (Func<Delegate, string>) (t => $"\n{t.Method.ToString()} ({t.Target})"), true);
        // The loop starts at 1, so the first delegate survives; that is normally the no-op set at
        // construction or by a reset.
        for (int index = 1; index < invocationList.Length; ++index)
          this.Event -= (System.Action) invocationList[index];
        AdvLogger.LogWarning(message, LogOptions._AlertDevInGame);
      }
      return extraInvocations;
    }

    /// <summary>
    /// Swaps in a fresh no-op; nothing is counted or logged, and the permanent list and error flags
    /// are left as they are.
    /// </summary>
    public void ClearAllInvocationsSilently() => this.Event = () => {};

    public void RegWithEvent(System.Action myAction, bool isPermanent = false)
    {
      if (isPermanent)
        this.Permanent += myAction;
      else
        this.Event += myAction;
    }

    /// <summary>
    /// Only the mutable list is searched, so a handler registered as permanent cannot be removed.
    /// </summary>
    public void UnregWithEvent(System.Action myAction) => this.Event -= myAction;
  }
}
