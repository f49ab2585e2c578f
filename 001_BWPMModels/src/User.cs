/*
 * Plain data record for one user account that refers to other records by the numbers firmanr,
 * lehrernr and mandantnr; every property starts non-null, with provisorisch and aktiv both true.
 */
using System;
namespace BWPMModels
{
    public class User
    {
        public int ID { get; set; } = 0;
        public string username { get; set; } = "";
        public string? passwort { get; set; } = "";
        public int? usertype { get; set; } = 0;
        public bool? provisorisch { get; set; } = true;
        public string? email { get; set; } = "";
        public int? firmanr { get; set; } = 0;
        public int? lehrernr { get; set; } = 0;
        public string? verifystring { get; set; } = "";
        public int? mutierer { get; set; } = 0;
        /// <summary>
        /// Timestamps default to local time when the object is built, so they are set even before
        /// any save.
        /// </summary>
        public DateTime? erstellt_am { get; set; } = DateTime.Now;
        public DateTime? mutiert_am { get; set; } = DateTime.Now;
        public bool? aktiv { get; set; } = true;
        public int? mandantnr { get; set; } = 0;
        public User() { }
    }
}
