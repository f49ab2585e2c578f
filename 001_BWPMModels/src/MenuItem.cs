/*
 * Plain data record for one menu entry; entries nest by parentId holding another entry's ID, and
 * each property starts non-null.
 */
using System;
namespace BWPMModels
{
    public class MenuItem
    {
        public string ID { get; set; } = "";
        public string text { get; set; } = "";
        public string parentId { get; set; } = "";
        public string url { get; set; } = "";
        public string? menuvalue { get; set; } = "";
        public int? menutype { get; set; } = 0;
        public int? sort { get; set; } = 0;
        /// <summary>
        /// Both timestamps default to local time at construction, not to null.
        /// </summary>
        public DateTime? erstellt_am { get; set; } = DateTime.Now;
        public DateTime? mutiert_am { get; set; } = DateTime.Now;
        public int? mutierer { get; set; } = 0;
        public bool? aktiv { get; set; } = true;
        public MenuItem() { }
    }
}
