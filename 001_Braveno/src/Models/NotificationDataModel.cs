/*
 * SQLite record for one stored notification, with an auto-numbered key and a read flag.
 */
using System;
using SQLite;

namespace Braveno.Models
{
    [Table("NotificationDataModel")]
    public class NotificationDataModel
    {
        /// <summary>
        /// Both attributes apply to ID below despite the blank lines, and sqlite-net assigns the
        /// key value on insert.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]


        public int ID { get; set; }
        public int NotificationId { get; set; }
        public string UserIDs { get; set; }
        public string NotificationBody { get; set; }
        public string NotificationTitle { get; set; }
        public int NotificationTypeId { get; set; }
        public string PromptRoomId { get; set; }
        public DateTime TimeOfNotification { get; set; }
        public bool IsRead { get; set; }
    }
}
