/*
 * Describes a latitude and longitude pair, serialized through DataContract under the lowercase
 * keys latitude and longitude.
 */
namespace App.Platform.Api.Fields
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GeoPoint
    {
        [DataMember(Name = "latitude")]
        public double Latitude { get; set; }

        [DataMember(Name = "longitude")]
        public double Longitude { get; set; }
    }
}
