/*
 * Runs a stopwatch on top of a base session that owns a repeating timer, a state and change
 * callbacks. Prepare first counts down whole seconds, then calls Start, which ticks every 50 ms.
 * Each tick samples the clock into DateNow, and TotalTime, LapTime and Split all measure from that
 * sample. Stop records when the pause began, and the next Start adds the paused span to both the
 * total and the lap pause totals, so paused time is excluded. Listeners get ChangedWithSplit; its
 * flag is true when the lap list changed.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using XLabs.Ioc;
using XLabs.Forms;
using XLabs.Platform.Services;

using App.Platform;
using App.Platform.Forms;
using App.Platform.Utils;

using NodaTime;
using NodaTime.TimeZones;


namespace Member.Base.Stopwatch
{
	public class Stopwatch
	{
		public Stopwatch ()
		{
		}
		public bool PreparationCountdownOn { get; set; }

		// Nested Stopwatch
		public class StopwatchSession : Session
		{
			public class Lap
			{
				public Lap ()
				{
				}
				public Duration Time { get; set; }
				public int Number { get; set; }
			}

			/// <summary>
			/// StartTime and LapStartTime are set together in Start and cleared together in Reset,
			/// so LapTime can read LapStartTime.Value whenever StartTime is non-null.
			/// </summary>
			protected Instant? StartTime;
			protected Instant? LapStartTime;
			protected Instant? PauseClickTime;

			public Action<StopwatchSession, bool> ChangedWithSplit;

			protected const int TICK_DELAY = 50;

			public StopwatchSession (Member.Base.Stopwatch.Stopwatch stopwatch)
			{
				State = StopwatchSessionState.Stopped;
				Stopwatch = stopwatch;
				Laps = new List<Lap> ();
			}

			protected Duration LapPauseTotalTime { get; set; }

			protected Duration PauseTotalTime { get; set; }

			/// <summary>
			/// Last clock sample taken on a tick, in Start or in Reset; the displayed times only
			/// advance when it is refreshed.
			/// </summary>
			protected Instant DateNow { get; set; }

			public bool IsReseted {
				get { return StartTime == null; }
			}

			public Duration TotalTime {
				get {
					
					if (StartTime == null) {
						return Duration.Zero;
					}

					// Example: started at 0 s, now 100 s, paused for 15 s in total, gives 85 s.
					return DateNow
						.Minus(StartTime.Value)
						.Minus(PauseTotalTime)
					;

				}
				protected set { }
			}

			public Duration LapTime {
				get {
					if (StartTime == null) {
						return Duration.Zero;
					}

					return DateNow
						.Minus(LapStartTime.Value)
						.Minus(LapPauseTotalTime)
					;

				}
				protected set { }
			}

			/// <summary>
			/// The clock is resolved from the IoC container on every access rather than being
			/// cached.
			/// </summary>
			protected Clock Clock { get { return Resolver.Resolve<Clock> (); } }

			public List<Lap> Laps { get; protected set; }

			public Member.Base.Stopwatch.Stopwatch Stopwatch { get; protected set; }

			protected override void OnSecondTick ()
			{
				DateNow = Clock.Now;

				FireChangedEventWithSplit();
			}

			public void Split ()
			{
				// Uses the last tick's sample, not a fresh clock reading, so the recorded lap
				// matches the time already on screen.
				var lapTime = DateNow;

				// Example: DateNow 30 s past LapStartTime with 4 s of pause in this lap records 26
				// s. Laps are numbered from 1.
				Laps.Add(new Lap() {
					Time = lapTime
						.Minus(LapStartTime.Value)
						.Minus(LapPauseTotalTime),
					Number = Laps.Count + 1
				});

				LapStartTime = lapTime;
				// The next lap starts here with no pause carried over.
				LapPauseTotalTime = Duration.Zero;

				FireChangedEventWithSplit(true);
			}

			public void Reset ()
			{
				Laps.Clear();

				StartTime = null;
				LapStartTime = null;

				PauseClickTime = null;
				LapPauseTotalTime = Duration.Zero;

				PauseTotalTime = Duration.Zero;
				// Clearing the countdown makes PrepareStateFinished true again, so the next
				// Prepare restarts it at 5.
				prepareTime = 0;

				DateNow = Clock.Now;

				// Passes true so listeners also rebuild the emptied lap list.
				FireChangedEventWithSplit(true);
			}

			public void Prepare()
			{
				// A countdown that was stopped partway keeps its remaining seconds; only a
				// finished or reset one is restarted at 5.
				if (PrepareStateFinished) {
					prepareTime = 5;
				}

				OnSecondTick ();

				waitHandle = new RepeatingTimer (1000, delegate {

					// Counts down one per second, e.g. 5 reaches 0 after five ticks.
					prepareTime = prepareTime - (PrepareStateFinished ? 0 : 1);

					OnSecondTick();

					if (PrepareStateFinished)
					{
						if (waitHandle != null) {
							// The timer is nulled before Start, so Start does not call Stop, which
							// would fire a Stopped state change and record a pause click.
							waitHandle.Stop ();
							waitHandle = null;

							if (OnPrepareDone != null) {
								OnPrepareDone ();	
							}

							Start();
						}
					}
				});

				State = StopwatchSessionState.Running;
				FireStateChangedEvent();
				FireChangedEventWithSplit();
			}

			public override void Start ()
			{

				var timeNow = Clock.Now;
				if (PauseClickTime != null) {
					Duration pauseDuration = timeNow.Minus(PauseClickTime.Value);
					PauseTotalTime = PauseTotalTime.Plus(pauseDuration);
					LapPauseTotalTime = LapPauseTotalTime.Plus(pauseDuration);
				}

				if (StartTime == null) {
					DateNow = timeNow;
					StartTime = timeNow;
					LapStartTime = timeNow;
				}

				if (waitHandle != null) {
					Stop ();
				}
				waitHandle = new RepeatingTimer (TICK_DELAY, delegate {
					// Any running tick marks the countdown as done.
					prepareTime = 0;
					OnSecondTick ();
				});
					

				State = StopwatchSessionState.Running;
				FireStateChangedEvent();

				FireChangedEventWithSplit();
			}

			public override void Stop ()
			{
				if (waitHandle != null) {
					waitHandle.Stop ();
					waitHandle = null;
				}

				// A pause is only recorded once the countdown is over, so stopping during
				// preparation adds nothing to the pause totals.
				if (PrepareStateFinished) {
					PauseClickTime = Clock.Now;
				}

				State = StopwatchSessionState.Stopped;
				FireStateChangedEvent();

				FireChangedEventWithSplit();
			}

			public override void Resume ()
			{

			}

			public override void Pause ()
			{

			}



			protected void FireChangedEventWithSplit(bool withSplit = false)
			{
				if (ChangedWithSplit != null) {
					ChangedWithSplit(this, withSplit);
				}
			}
		}

	}

	public abstract class Session
	{
		public enum StopwatchSessionState { Stopped, Paused, Running };
		public Action<Session> StateChanged;
		public Action<Session> Changed;

		public Action OnDoneAction;

		public Action OnPrepareDone;

		protected RepeatingTimer waitHandle;	

		protected int prepareTime;

		protected const int PREPARE_TICK_DELAY = 1000;

		protected abstract void OnSecondTick();

		protected Session() {
		}

		public virtual StopwatchSessionState State { get; protected set; }

		public int PrepareTime {
			get{ return prepareTime;}
		}

		public bool PrepareStateFinished {
			get{ return prepareTime <= 0; }
		}

		public virtual void Start() {
			if (waitHandle != null) {
					Stop ();
			}

			waitHandle = new RepeatingTimer (1000, OnSecondTick);
			State = StopwatchSessionState.Running;
			FireStateChangedEvent ();
			FireChangedEvent ();
		}

		public virtual void Stop() {
			if (waitHandle != null) {
				waitHandle.Stop ();
				waitHandle = null;
			}

			State = StopwatchSessionState.Stopped;
			FireStateChangedEvent ();
			FireChangedEvent ();
		}

		public virtual void Pause() {
			if (waitHandle != null) {
				waitHandle.Stop ();
				waitHandle = null;
			}

			State = StopwatchSessionState.Paused;
			FireStateChangedEvent ();
			FireChangedEvent ();
		}

		public virtual void Resume() {

			//Only resume paused ones
			if (waitHandle != null) {
				return;
			}

			waitHandle = new RepeatingTimer (1000, OnSecondTick);
			State = StopwatchSessionState.Running;
			FireStateChangedEvent ();
			FireChangedEvent ();
		}

		protected void FireStateChangedEvent ()
		{
			if (StateChanged != null) {
				StateChanged (this);
			}
		}

		protected void FireChangedEvent()
		{
			if (Changed != null) {
				Changed (this);
			}
		}
	}
}
