/*
 * A serializable record of one user's id and full name, with flags allowing read, insert, update
 * and delete.
 */
using System;

namespace Common.CBO
{
    [Serializable]
    public class UserAccessRight
    {
        public string UserFullName { get; set; }
        public ushort UserId { get; set; }
        public bool AllowRead { get; set; }
        public bool AllowInsert { get; set; }
        public bool AllowUpdate { get; set; }
  
        public bool AllowDelete { get; set; }
       
    }
}
