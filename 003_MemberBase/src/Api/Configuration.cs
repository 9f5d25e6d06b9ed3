/*
 * Application settings are held here as a data contract, so a DataContractSerializer reads and
 * writes each DataMember property under its own property name, because no Name is given. The
 * nested settings classes group related values and are reached through the Parse, Stripe, Social
 * and RateMe properties. DataContractSerializer does not run constructors, so on deserialization
 * any member absent from the data stays null, nested groups included.
 */
using System;
using System.Runtime.Serialization;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Api
{

    [DataContract]
    [Provides(typeof(Configuration))]
    public class Configuration
    {
        /// <summary>
        /// Leaves every property null, so callers must not dereference Parse, Stripe, Social or
        /// RateMe until they are assigned or deserialized.
        /// </summary>
        public Configuration()
        {

        }

        [DataMember]
        public string BaseUrl { get; set; }

        [DataMember]
        public string StylesheetReloadUrl { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string App { get; set; }
        [DataMember]
        public string OAuthURL { get; set; }
        [DataMember]
        public string XamarinInsightsKey { get; set; }
        [DataMember]
        public string GoogleAnalyticsId { get; set; }
        [DataMember]
        public ParseSettings Parse { get; set; }
        [DataMember]
        public StripeSettings Stripe { get; set; }
        [DataMember]
        public SocialSettings Social { get; set; }
        [DataMember]
        public RateMeSettings RateMe { get; set; }



        /// <summary>
        /// Grouped under the Parse property, with three string keys serialized under their property
        /// names.
        /// </summary>
        [DataContract]
        public class ParseSettings
        {
            public ParseSettings()
            {
                
            }
            [DataMember]
            public string ApplicationId { get; set; }
            [DataMember]
            public string ClientKey { get; set; }
            [DataMember]
            public string RestApiKey { get; set; }
        }

        [DataContract]
        public class StripeSettings
        {
            public StripeSettings()
            {

            }
            [DataMember]
            public string Key { get; set; }
        }


        [DataContract]
        public class SocialSettings
        {
            public SocialSettings()
            {

            }
            [DataMember]
            public string Twitter { get; set; }
            [DataMember]
            public string Facebook { get; set; }
        }

        /// <summary>
        /// Holds one string per platform, under Android and IOS.
        /// </summary>
        [DataContract]
        public class RateMeSettings
        {
            public RateMeSettings()
            {

            }
            [DataMember]
            public string Android { get; set; }
            [DataMember]
            public string IOS { get; set; }
        }


    }

}
