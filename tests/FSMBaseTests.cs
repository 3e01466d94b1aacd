/*
 * Job 16: FSMBase states answer Enter, Execute and Exit; Transition; Exit and its callbacks.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FSMBaseTests
{
    /// <summary>
    /// Exposes FSMBase's Transition and builds states that record each signal they get, so the
    /// order of Enter, Execute and Exit can be checked.
    /// </summary>
    private class Machine : FSMBase
    {
        public readonly List<string> log_ = new List<string>();

        public State Named(string name)
        {
            // Each state logs its name and the signal it gets, e.g. "a:Enter", and hands the
            // signal back unchanged.
            return signal => { log_.Add(name + ":" + signal); return signal; };
        }

        public State Go(State state) { return Transition(state); }
    }

    [Fact]
    public void TransitionExitsTheOldStateAndEntersTheNewOneAndExitRunsTheCallbacks()
    {
        var fsm = new Machine();
        int exits = 0;
        fsm.RegisterExitCallback(() => exits++);
        FSMBase.State a = fsm.Named("a");

        fsm.Go(a);
        fsm.Update();
        FSMBase.State old = fsm.Go(fsm.Named("b"));
        // Exit sends Exit to the current state b and runs the registered callback. The transition
        // from a to b did not run it, since exits ends at 1.
        fsm.Exit();

        Assert.Same(a, old);
        Assert.Equal(new[] { "a:Enter", "a:Execute", "a:Exit", "b:Enter", "b:Exit" }, fsm.log_);
        Assert.Equal(1, exits);
    }
}
