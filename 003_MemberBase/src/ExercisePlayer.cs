/*
 * Runs one exercise as a timed sequence of prepare, work and rest phases over a SimpleStateMachine
 * keyed by the string states below. ConfigureSession must be called before Tick: it builds the
 * machine, resets the counters and performs the first Tick to leave the none state. On each Tick
 * the machine picks the next state from the remaining timer and the session and cycle counts. The
 * handlers registered with OnEnter then reset the timer, swap the ticker and raise the matching
 * callback. The owner then calls Tick repeatedly, and each call passes the current timer to the
 * active ticker and counts it down by one.
 */
namespace Member.Base
{
    using System;
    using App.Platform.Utils;
    using Api.Models.Serialize.Excercise;

    public class ExercisePlayer
    {
        private const string StateNone = "none";
        private const string StatePrepare = "prepare";
        private const string StateWork = "work";
        private const string StateRest = "rest";
        private const string StateDone = "done";

        private SimpleStateMachine stateMachine;

        /// <summary>
        /// Session counts prepare phases started, cycle counts work phases within the current
        /// session, and timer holds the ticks left in the current phase; ConfigureSession resets
        /// all three to zero.
        /// </summary>
        private long session;
        private long cycle;
        private long timer;

        /// <summary>
        /// should be one of OnPrepareTick, OnWorkTick or OnRestTick, depending on current state
        /// </summary>
        protected Action<long> ticker;

        public ExercisePlayer(Show exercise)
        {
            Exercise = exercise;
        }

        public Show Exercise { get; private set; }

        /// <summary>
        ///   Next tick, when the state remains.
        /// </summary>
        public void Tick()
        {
            var oldState = stateMachine.State;
            stateMachine.NextState();
          
            var newState = stateMachine.State;

            // The ticker receives the timer value before the decrement, so the transitions on the
            // next Tick compare the already decremented value against zero.
            ticker(timer);
  
            timer--;
        }

        /// <summary>
        ///   Stops all.
        /// </summary>
        public void Stop()
        {
      
        }

        
        #region Callbacks

        public Action<long, long> OnPrepare { get; set; }

        public Action<long> OnPrepareTick { get; set; }

        public Action<long, long> OnWork { get; set; }

        public Action<long> OnWorkTick { get; set; }

        public Action<long, long> OnRest { get; set; }

        public Action<long> OnRestTick { get; set; }

        public Action OnDone { get; set; }

        #endregion

      /// <summary>
        ///   Configures a state machine.
        /// </summary>
        public void ConfigureSession()
        {
         
            stateMachine = new SimpleStateMachine(StateNone);

            session = 0;
            cycle = 0;
            timer = 0;

            // none => prepare, work
            stateMachine.AddTransition(StateNone, () =>
                {
                    // Without a prepare phase the enter-prepare handler does not run here, so the
                    // session is counted in this branch instead; either way the first work phase
                    // starts with session 1 and, after the work handler's increment, cycle 1.
                    if (Exercise.Prepare > 0)
                    {
                        return StatePrepare;
                    }

                    session++;
                    cycle = 0;
                    return StateWork;
                });

            // prepare => prepare, work
            stateMachine.AddTransition(
                StatePrepare, () =>
                {
                    if (timer <= 0)
                    {
                        return StateWork;
                    }
                    else
                    {
                        return StatePrepare;
                    }
                });

            // work => work, rest, (done)
            stateMachine.AddTransition(
                StateWork, () =>
                {
                    // When Rest is zero, the end of a work phase goes straight to done without
                    // checking the remaining cycles or sessions.
                    if (timer <= 0)
                    {
                        if (Exercise.Rest > 0)
                        {
                            return StateRest;
                        }
                        else
                        {
                            return StateDone;
                        }
                    }
                    else
                    {
                        return StateWork;
                    }
                });

            // rest => rest, work, prepare, (done)
            stateMachine.AddTransition(
                StateRest, () =>
                {
                    if (timer <= 0)
                    {
                        // Example: with Cycles 3 and Sessions 2, the rests after cycles 1 and 2
                        // return to work, the rest after cycle 3 of session 1 returns to prepare,
                        // and the rest after cycle 3 of session 2 ends the exercise.
                        if (cycle < Exercise.Cycles)
                        {
                            return StateWork;
                        }
                        if (session < Exercise.Sessions)
                        {
                            return StatePrepare;
                        }
                        return StateDone;
                    }
                    else
                    {
                        return StateRest;
                    }
                });

            // on enter prepare => callback
            stateMachine.OnEnter(
                StatePrepare,
                () =>
                {
                    session++;
                    cycle = 0;
                    timer = Exercise.Prepare;

                    ticker = OnPrepareTick;

                    this.OnPrepare(session, cycle);
                });

            // on enter work => callback
            stateMachine.OnEnter(
                StateWork,
                () =>
                {
                    cycle++;
                    timer = Exercise.Work;
                    ticker = OnWorkTick;

                    this.OnWork(session, cycle);
                });

            // on enter rest => callback
            stateMachine.OnEnter(
                StateRest,
                () =>
                {
                    timer = Exercise.Rest;

                    ticker = OnRestTick;

                    this.OnRest(session, cycle);
                });

            stateMachine.OnEnter(
                StateDone,
                () =>
                {
                    // The no-op ticker keeps later Tick calls from raising tick callbacks once the
                    // exercise is done.
                    ticker = (seconds) => {};

                    this.Stop();

                    this.OnDone();
                });

            Tick();
        }
    }
}
