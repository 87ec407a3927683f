/*
 * Plain record pairing a country code with its display name, alongside an id, audit timestamps,
 * creator and modifier fields and a deletion flag.
 */
using System;

namespace Braveno.Models
{
    public class AllCountryNameModel
    {
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public int Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public object CreatedBy { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime ModifiedDate { get; set; }
        public object ModifiedBy { get; set; }
    }
}
