/*
 * Plays a workout's exercises in order by creating one ExercisePlayer per exercise and re-raising
 * its phase and tick callbacks as this class's events. The owner calls Start and then Tick
 * repeatedly. Tick forwards to the current ExercisePlayer only while the workout is neither paused
 * nor stopped, and counts down TimeRemaining. When an exercise reports done, the player moves to
 * the next one; after the last one it sets IsStopped, raises OnDone and drops the ExercisePlayer.
 * PrevExercise and NextExercise restart the chosen exercise from its first phase.
 */
namespace Member.Base
{
    using System;

    using Base.Api.Models.Serialize.Workout;

    public class WorkoutPlayer
    {
        private const bool DebugLog = false;

        public delegate void EmptyEventHandler();

        public delegate void ExerciseStartHandler(int index);

        public delegate void StateChangeEventHandler(long session, long cycles);

        public delegate void StateTickEventHandler(long seconds);

        /// <summary>
        /// Every event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event EmptyEventHandler OnStart = () => { };

        public event EmptyEventHandler OnPause = () => { };

        public event EmptyEventHandler OnResume = () => { };

        public event EmptyEventHandler OnStop = () => { };

        public event ExerciseStartHandler OnExerciseStart = (index) => { };

        public event StateChangeEventHandler OnPrepare = (session, cycles) => { };

        public event StateTickEventHandler OnPrepareTick = (seconds) => { };

        public event StateChangeEventHandler OnWork = (session, cycles) => { };

        public event StateTickEventHandler OnWorkTick = (seconds) => { };

        public event StateChangeEventHandler OnRest = (session, cycles) => { };

        public event StateTickEventHandler OnRestTick = (seconds) => { };

        public event EmptyEventHandler OnDone = () => { };

        public WorkoutPlayer(Show workout)
        {
            Workout = workout;
        }


        public Show Workout { get; set; }

        public ExercisePlayer ExercisePlayer { get; private set; }

        public bool IsPaused { get; private set; }

        public bool IsStopped { get; private set; }

        public int CurrentExerciseIndex { get; private set; }

        public Member.Base.Api.Models.Serialize.Excercise.Show CurrentExercise => Workout.Excercises[CurrentExerciseIndex];

        public long TimeRemaining { get; private set; }

        // ##### Commands from Activity

        public void Start()
        {
            CurrentExerciseIndex = 0;
            IsPaused = false;
            IsStopped = false;

            // The exercise is started before OnStart is raised, so subscribers see OnExerciseStart
            // and the first prepare or work event before OnStart.
            StartExercise(CurrentExerciseIndex);

            OnStart();
        }


        public void Pause()
        {
            IsPaused = true;

            OnPause();
        }


        public void Resume()
        {
            IsPaused = false;

            OnResume();
        }


        public void Stop()
        {
            IsStopped = true;

            OnStop();
        }

        public void PrevExercise()
        {
            // Clamped at zero: going back from the first exercise restarts it.
            CurrentExerciseIndex = Math.Max(CurrentExerciseIndex - 1, 0);

            StartExercise(CurrentExerciseIndex);
        }


        public void NextExercise()
        {
            CurrentExerciseIndex = CurrentExerciseIndex + 1;

            StartExercise(CurrentExerciseIndex);
        }

        public void Tick()
        {
            if (!IsStopped && !IsPaused && ExercisePlayer != null)
            {
                // The first tick of each exercise runs inside ConfigureSession and does not
                // decrease TimeRemaining; only these external ticks do.
                TimeRemaining--;

                ExercisePlayer.Tick();
            }            
        }

        protected void StartExercise(int exerciseIndex)
        {
            if (ExercisePlayer != null)
            {
                ExercisePlayer.Stop();
            }

            // TimeRemaining is rebuilt from the Duration of the chosen exercise and every one
            // after it; for durations 30, 45 and 60 and index 1 it becomes 105.
            TimeRemaining = 0;

            for (var exercise = exerciseIndex; exercise < Workout.Excercises.Count; exercise++)
            {
                TimeRemaining += Workout.Excercises[exercise].Duration;
            }

            // All callbacks are wired before ConfigureSession runs, because its first Tick enters
            // the opening phase and invokes them.
            ExercisePlayer = new ExercisePlayer(Workout.Excercises[exerciseIndex]);

            // ##### Commands to Activity

            // Prepare
            ExercisePlayer.OnPrepare =
                (session, cycles) =>
                {
                    if (DebugLog)
                    {
                      
                    }

                    OnPrepare(session, cycles);
                };

            ExercisePlayer.OnPrepareTick =
                (seconds) =>
                {
                    if (DebugLog)
                    {
                     
                    }

                    OnPrepareTick(seconds);
                };

            // Work
            ExercisePlayer.OnWork =
                (session, cycles) =>
                {
                    if (DebugLog)
                    {
                      
                    }

                    OnWork(session, cycles);
                };

            ExercisePlayer.OnWorkTick =
                (seconds) =>
                {
                    if (DebugLog)
                    {
                     
                    }

                    OnWorkTick(seconds);
                };

            // Rest
            ExercisePlayer.OnRest =
                (session, cycles) =>
                {
                    if (DebugLog)
                    {
                        
                    }

                    OnRest(session, cycles);
                };

            ExercisePlayer.OnRestTick =
                (seconds) =>
                {
                    if (DebugLog)
                    {
                       
                    }

                    OnRestTick(seconds);
                };

            // Done
            ExercisePlayer.OnDone =
                () =>
                {
                    // Example: with three exercises, finishing index 1 starts index 2, while
                    // finishing index 2 ends the workout.
                    if (CurrentExerciseIndex + 1 < Workout.Excercises.Count)
                    {
                        if (DebugLog)
                        {
                            
                        }

                        NextExercise();
                    }
                    else
                    {
                        IsStopped = true;

                        OnDone();

                        // Cleared after OnDone is raised, so OnDone subscribers still see the
                        // finished ExercisePlayer.
                        ExercisePlayer = null;
                    }
                };

            // Raised after the new player exists but before its first phase starts.
            OnExerciseStart(exerciseIndex);

            ExercisePlayer.ConfigureSession();
        }
    }
}
