/*
 * Runs a state machine whose states are delegates that answer Enter, Execute and Exit signals.
 * Update sends Execute to the current state. Transition sends Exit to the old state and Enter to
 * the new one, then returns the old state.
 */
using UnityEngine;

public class FSMBase
{
    public enum Signal
    {
        Enter = -1,
        Execute = -2,
        Exit = -3,
    }

    public delegate Signal State(Signal signal);
    public delegate void ExitCallback();

    /// <summary>
    /// Starts with an empty handler so invoking the event never hits null.
    /// </summary>
    private event ExitCallback exitCallback_ = () =>
    {
    };

    private readonly object syncObject_ = new object();
    private State state_;

    protected FSMBase()
    {
        // The initial state only echoes each signal back.
        state_ = signal => signal;
    }

    public Signal Call(Signal signal)
    {
        return state_(signal);
    }

    public Signal Update()
    {
        return Call(Signal.Execute);
    }

    public void Exit()
    {
        // Switches to an echoing state, so the old state receives its Exit signal, then runs the
        // registered callbacks.
        Transition(signal => signal);
        exitCallback_();
    }

    public void RegisterExitCallback(ExitCallback callback)
    {
        exitCallback_ += callback;
    }

    protected bool Equals(State state)
    {
        return state_ == state;
    }

    protected virtual State Transition(State state)
    {
        State old;
        // Only Transition takes this lock; Call and Update do not.
        lock (syncObject_)
        {
            Call(Signal.Exit);
            old = state_;
            state_ = state;
            Call(Signal.Enter);
        }

        return old;
    }
}
