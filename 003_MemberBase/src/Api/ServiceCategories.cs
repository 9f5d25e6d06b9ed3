/*
 * Holds one shared service category selection that pages read for titles and request filters.
 */
using Member.Base.Api.Models.Serialize;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize.ServiceCategory;
using System;

namespace Member.Base.Api
{
    [Provides(typeof(ServiceCategories), Singleton = true)]
    public class ServiceCategories
    {
        public ServiceCategories()
        {
        }

        /// <summary>
        /// Null means no category is chosen; readers use ?. and fall back to default titles or a
        /// null filter.
        /// </summary>
        public Index Current { get; set; }
    }
}
