/*
 * Loads one workout by ModelId and plays it. LoadPageAsync fetches the Show and records a view.
 * StartWorkout records a play, builds a WorkoutPlayer and a RepeatingTimer that calls its Tick,
 * and the pause, resume, stop and skip methods keep the player and timer in step. Subclasses
 * attach to the player through SubscribeToWorkoutPlayerEvents, using SetupWorkoutSounds and
 * SetupWorkoutMusicCallbacks. Leaving the page or minimizing the app stops a running workout.
 */
using System;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Models.Settings;
using Xamarin.Forms;
using App.Platform.Utils;
using App.Platform.Media.Audio;
using Member.Base.Api.Controllers.Stats;
using App.Platform.Media.Music;
using XLabs.Ioc;

namespace Member.Base.Pages.Workouts
{
   [Provides(typeof(WorkoutPage))]
   public class WorkoutPage : AsyncContentPage
   {
      public WorkoutPage()
      {
         Title = Localization.WorkoutPage.Title;

         // Checking workoutPlayer first keeps a minimize that happens before any StartWorkout from
         // reaching StopWorkout, which dereferences both the player and the timer.
         XLabs.Ioc.Resolver.Resolve<App.Platform.Forms.Application>().OnApplicationMinimized += () =>
         {
            if (workoutPlayer != null)
            {
               StopWorkout();
            }
         };
      }

      public Int64 ModelId { get; set; }
      protected Show Model { get; set; }
      protected IMusicQueue MediaQueue { get; set; }

      protected RepeatingTimer timer;

      protected WorkoutPlayer workoutPlayer;

      
      protected async override Task LoadPageAsync()
      {
         var response = await new WorkoutsController()
            .ShowAsync(ModelId);

         Model = response.Workout;

         Api.Controllers.Stats.StatsController.TrackWorkoutView(Model.Id);
      }

      public void StartWorkout()
      {
         Api.Controllers.Stats.StatsController.TrackWorkoutPlay(Model.Id);

         // A previous timer is stopped before it is replaced, so it no longer ticks the old
         // player.
         if (this.timer != null)
         {
            this.timer.Stop();
         }

         this.workoutPlayer = new WorkoutPlayer(this.Model);

         // Handlers are attached before Start so that the new player's events reach them from the
         // outset.
         this.SubscribeToWorkoutPlayerEvents(this.workoutPlayer);

         this.workoutPlayer.Start();

         // The timer is created after Start and calls Tick at an interval of 1000. PauseWorkout
         // and ResumeWorkout stop and restart this same timer.
         this.timer = new RepeatingTimer(1000, this.workoutPlayer.Tick);
      }


      protected override void OnDisappearing()
      {
         base.OnDisappearing();

         if (this.workoutPlayer != null)
         {
            StopWorkout();
         }
      }

      /// <summary>
      /// Pause, Resume and Stop assume StartWorkout already ran; before that, workoutPlayer and
      /// timer are null.
      /// </summary>
      public void PauseWorkout()
      {
         this.workoutPlayer.Pause();

         this.timer.Stop();
      }

      public void ResumeWorkout()
      {
         this.workoutPlayer.Resume();

         this.timer.Start();
      }

      public void StopWorkout()
      {
         // The timer stops with the player; the next StartWorkout creates a new one.
         this.workoutPlayer.Stop();
         this.timer.Stop();
      }

      public void PrevExercise()
      {
         this.workoutPlayer.PrevExercise();

         // After a skip, the timer restarts only if the player is not paused, so skipping while
         // paused leaves the ticks stopped.
         if (this.timer != null)
         {
            this.timer.Stop();

            if (!this.workoutPlayer.IsPaused)
            {
               this.timer.Start();
            }
         }
      }

      public void NextExercise()
      {
         this.workoutPlayer.NextExercise();

         if (this.timer != null)
         {
            this.timer.Stop();

            if (!this.workoutPlayer.IsPaused)
            {
               this.timer.Start();
            }
         }
      }

      protected virtual void SubscribeToWorkoutPlayerEvents(WorkoutPlayer workoutPlayer)
      {
      }

      protected virtual ISongsPicker ResolveSongsPicker()
      {
         return XLabs.Ioc.Resolver.Resolve<ISongsPicker>();
      }

      protected async Task OnPickMusicTracksClicked()
      {
         var workoutSettings = await WorkoutSettings.ForWorkout(Model.Id);
         // The picker gets the saved song ids as its starting selection. A null result leaves the
         // stored settings as they were, and OnPageLoaded runs either way.
         var songIds = await ResolveSongsPicker().PickSongsAsync(Navigation, workoutSettings.SongIds);

         if (songIds != null)
         {
            workoutSettings.SongIds = songIds;

            await WorkoutSettings.Save(workoutSettings);
         }

         OnPageLoaded();
      }

      protected void PlayWorkoutSound(string audioCue, string fallbackSound)
      {
         DownloadedFile downloadedAudioCue;

         // The cue URL is a key into the downloader's files. A downloaded cue plays from its local
         // path; otherwise the bundled fallback plays, and if both are empty nothing plays.
         if (!string.IsNullOrEmpty(audioCue) &&
            Resolver.Resolve<FileDownloader>().Files.TryGetValue(audioCue, out downloadedAudioCue))
         {
            Resolver.Resolve<ISoundPlayer>().PlayFileAsync(downloadedAudioCue.Path, true);
         }
         else if (!string.IsNullOrEmpty(fallbackSound))
         {
            Resolver.Resolve<ISoundPlayer>().PlayResourceAsync(fallbackSound);
         }
      }

      /// <summary>
      /// Each phase starts with the exercise's own audio cue, else the bundled start sound; the
      /// last three seconds of each phase tick.
      /// </summary>
      protected void SetupWorkoutSounds(WorkoutPlayer workoutPlayer)
      {
         workoutPlayer.OnPrepare += (session, cycles) => PlayWorkoutSound(workoutPlayer.CurrentExercise.PrepareAudioFileUrl, "Sounds/Start.mp3");
         workoutPlayer.OnWork += (session, cycles) => PlayWorkoutSound(workoutPlayer.CurrentExercise.WorkAudioFileUrl, "Sounds/Start.mp3");
         workoutPlayer.OnRest += (session, cycles) => PlayWorkoutSound(workoutPlayer.CurrentExercise.RestAudioFileUrl, "Sounds/Start.mp3");
         workoutPlayer.OnPrepareTick += LastThreeSecondsSound;
         workoutPlayer.OnWorkTick += LastThreeSecondsSound;
         workoutPlayer.OnRestTick += LastThreeSecondsSound;
      }

      /// <summary>
      /// The picked music plays with the workout; there is no queue on the simulator.
      /// </summary>
      protected void SetupWorkoutMusicCallbacks(WorkoutPlayer workoutPlayer)
      {
         workoutPlayer.OnStart += () => MediaQueue?.PlayAsync();
         workoutPlayer.OnPause += () => MediaQueue?.Pause();
         workoutPlayer.OnResume += () => MediaQueue?.Resume();
         workoutPlayer.OnStop += () => MediaQueue?.Stop();
         workoutPlayer.OnDone += () => MediaQueue?.Stop();
      }

      protected void LastThreeSecondsSound(long seconds)
      {
         // For example, ticks at 5 and 4 stay silent, while 3, 2, 1 and 0 each play the short
         // sound.
         if (seconds <= 3)
         {
            Resolver.Resolve<ISoundPlayer>().PlayResourceAsync("Sounds/WorkoutSeconds.mp3");
         }
      }
   }
}
