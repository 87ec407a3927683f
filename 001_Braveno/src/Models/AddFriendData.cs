/*
 * Plain data record for a friend entry: user name, nickname, an initial character, an id, created
 * and modified audit fields and a deletion flag.
 */
using System;

namespace Braveno.Models
{
    public class AddFriendData
    {
        public string UserName { get; set; }
        public string Nickname { get; set; }
        public int Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public object CreatedBy { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime ModifiedDate { get; set; }
        public object ModifiedBy { get; set; }
        public char FriendInitailName { get; set; }
    }
}
