/*
 * Sends usage-tracking ticks to the stats endpoint without making callers wait for them. Each
 * static Track method builds a create request for one feature and operation, with an optional data
 * item naming the record involved. It starts CreateAsync on a new controller and passes the
 * running task to Await. Await keeps the task in a static set shared by all callers until it
 * completes. CreateAsync posts the request through ServiceClient and returns the parsed response.
 */
namespace Member.Base.Api.Controllers.Stats
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using ModelsCreate = Models.Stats.Create;
    using App.Platform.Api;

    public class StatsController : Controller
    {
        public StatsController()
        {
        }

        /// <summary>
        /// Holds every tracking task that has been started and has not yet completed. It is shared
        /// across all instances and threads, so it is only touched inside a lock on the set itself.
        /// </summary>
        protected static HashSet<Task> tasks = new HashSet<Task>();

        /// <summary>
        /// Does not block and does not wait for the result. It records the task so a reference to
        /// it is held until it finishes, then removes it from the set.
        /// </summary>
        protected static void Await(Task task)
        {
            lock(tasks)
            {
                // The task is added before the continuation is attached. If the task has already
                // completed, the continuation may run at once, and by then the task must already
                // be in the set.
                tasks.Add(task);
            }
            
            // A continuation with default options runs whether the task succeeded, faulted or was
            // canceled, so the task is removed in every case.
            task.ContinueWith(
                result =>
                {
                    // Continuations can run on thread-pool threads while other callers are adding
                    // tasks, so removal takes the same lock.
                    lock(tasks)
                    {
                        tasks.Remove(task);
                    }
                }
            );
        }

        /**
         * Fire-and-forget tracking methods
         */

        public static void TrackAppOpen()
        {
            var statsController = new StatsController();
            // The call returns as soon as the request has been started. Any later response or
            // error is not seen by the caller.
            Await(
                statsController.CreateAsync(
                    new ModelsCreate.Request
                    {
                        Tick = new ModelsCreate.Request.TickHash
                        {
                            FeatureName = ModelsCreate.Request.TickHash.FeatureNameEnum.Application,
                            OperationName = ModelsCreate.Request.TickHash.OperationNameEnum.Open,
                            Status = "ok",
                        },
                    }
                )
            );
        }

        public static void TrackAnnouncementView(long announcementId)
        {
            var statsController = new StatsController();
            // Same pattern as TrackAppOpen, but the tick also carries one data item with the
            // announcement's id.
            Await(
                statsController.CreateAsync(
                    new ModelsCreate.Request
                    {
                        Tick = new ModelsCreate.Request.TickHash
                        {
                            FeatureName = ModelsCreate.Request.TickHash.FeatureNameEnum.Announcements,
                            OperationName = ModelsCreate.Request.TickHash.OperationNameEnum.View,
                            Status = "ok",
                            DataItems = new List<ModelsCreate.DataItem>
                            {
                                new ModelsCreate.DataItem
                                {
                                    Type = ModelsCreate.DataItem.TypeEnum.Heritage_Media_Announcement,
                                    Id = announcementId,
                                },
                            },
                        },
                    }
                )
            );
        }

        public static void TrackAnnouncementPlay(long announcementId)
        {
            var statsController = new StatsController();
            // Differs from TrackAnnouncementView only in using the Play operation.
            Await(
                statsController.CreateAsync(
                    new ModelsCreate.Request
                    {
                        Tick = new ModelsCreate.Request.TickHash
                        {
                            FeatureName = ModelsCreate.Request.TickHash.FeatureNameEnum.Announcements,
                            OperationName = ModelsCreate.Request.TickHash.OperationNameEnum.Play,
                            Status = "ok",
                            DataItems = new List<ModelsCreate.DataItem>
                            {
                                new ModelsCreate.DataItem
                                {
                                    Type = ModelsCreate.DataItem.TypeEnum.Heritage_Media_Announcement,
                                    Id = announcementId,
                                },
                            },
                        },
                    }
                )
            );
        }

        public static void TrackWorkoutView(long workoutId)
        {
            var statsController = new StatsController();
            // Uses the Workouts feature and a workout-typed data item with the given id.
            Await(
                statsController.CreateAsync(
                    new ModelsCreate.Request
                    {
                        Tick = new ModelsCreate.Request.TickHash
                        {
                            FeatureName = ModelsCreate.Request.TickHash.FeatureNameEnum.Workouts,
                            OperationName = ModelsCreate.Request.TickHash.OperationNameEnum.View,
                            Status = "ok",
                            DataItems = new List<ModelsCreate.DataItem>
                            {
                                new ModelsCreate.DataItem
                                {
                                    Type = ModelsCreate.DataItem.TypeEnum.Heritage_Workouts_Workout,
                                    Id = workoutId,
                                },
                            },
                        },
                    }
                )
            );
        }

        public static void TrackWorkoutPlay(long workoutId)
        {
            var statsController = new StatsController();
            // Differs from TrackWorkoutView only in using the Play operation.
            Await(
                statsController.CreateAsync(
                    new ModelsCreate.Request
                    {
                        Tick = new ModelsCreate.Request.TickHash
                        {
                            FeatureName = ModelsCreate.Request.TickHash.FeatureNameEnum.Workouts,
                            OperationName = ModelsCreate.Request.TickHash.OperationNameEnum.Play,
                            Status = "ok",
                            DataItems = new List<ModelsCreate.DataItem>
                            {
                                new ModelsCreate.DataItem
                                {
                                    Type = ModelsCreate.DataItem.TypeEnum.Heritage_Workouts_Workout,
                                    Id = workoutId,
                                },
                            },
                        },
                    }
                )
            );
        }

        /**
         * API methods
         */

        public async Task<ModelsCreate.Response> CreateAsync(
            ModelsCreate.Request request = null
        )
        {
            // A null request is replaced by an empty Request, so an empty body is posted rather
            // than null.
            request = request ?? new ModelsCreate.Request();

            var createPath = "/api/unified/stats/stats";
            // The suffix gives the final path "/api/unified/stats/stats.json".
            createPath += ".json";

            // Posts the request body and awaits the typed response. It is returned unchanged,
            // without checking its status.
            var response = await ServiceClient.SendAsync
                <ModelsCreate.Request, ModelsCreate.Response>(createPath, HttpMethod.Post, request);

            return response;
        }
    }
}
