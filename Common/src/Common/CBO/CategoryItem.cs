/*
 * Serializable category record whose access control rests on a list of per-user rights. An empty
 * list makes the category public; otherwise HasAccess looks up the caller's entry through
 * GetUserRight and reads the flag that matches the requested operation. The author id comes from
 * the first entry of the inherited History.
 */
using System;
using System.Collections.Generic;
using Common.Enums;

namespace Common.CBO
{
    #region CategoryItem
    [Serializable]
    public class CategoryItem : BaseItem
    {
        /// <summary>
        /// Created empty, so a new category is public until at least one right is added.
        /// </summary>
        protected List<UserAccessRight> userAccessList = new List<UserAccessRight>();
        public CategoryItem()
        {
        }

        public CategoryItem(string categoryName)
            : base(categoryName)
        {
        }

        public bool IsPublic
        {
            get
            {
                return userAccessList.Count == 0;
            }
        }

        public UInt16 CategoryAuthorId
        {
            get
            {
                // Takes the user of the first History entry, so History must already hold an entry
                // when this is read.
                return History[0].UserId;
            }
        }

        public List<UserAccessRight> UserAccessList
        {
            get
            {
                return userAccessList;
            }
            set
            {
                userAccessList = value;
            }
        }

        /// <summary>
        /// Linear search that returns the first right whose UserId matches. It returns null when
        /// the list is null or has no match, and entries after the first match for the same user
        /// are ignored.
        /// </summary>
        public UserAccessRight GetUserRight(UInt16 userId)
        {
            if (UserAccessList == null)
                return null;

            foreach (UserAccessRight userAccessItem in UserAccessList)
                if (userAccessItem.UserId == userId)
                    return userAccessItem;

            return null;
        }
        /// <summary>
        /// This method return acces
        /// </summary>
        /// <param name="userId">Should be retrive from IPrincipal class</param>
        /// <param name="dataOperation">A enum type if you provide what do you want to do with file: read, insert or update</param>
        /// <returns>True if the user has required access else false</returns>
        public bool HasAccess(UInt16 userId, DataOperationTypeEnum dataOperation)
        {
            bool hasAccessRight = false;

            // A public category grants every operation to any user without consulting the rights
            // list.
            if (IsPublic)
            {
                return true;
            }

            UserAccessRight ar = GetUserRight(userId);

            // A user with no entry in a non-public category gets false for every operation, and so
            // does an operation value the switch does not list.
            if (ar != null)
            {
                switch (dataOperation)
                {
                    case DataOperationTypeEnum.Read:
                        hasAccessRight = ar.AllowRead;
                        break;
                    case DataOperationTypeEnum.Insert:
                        hasAccessRight = ar.AllowInsert;
                        break;
                    case DataOperationTypeEnum.Update:
                        hasAccessRight = ar.AllowUpdate;
                        break;
                    case DataOperationTypeEnum.Delete:
                        hasAccessRight = ar.AllowDelete;
                        break;
                    default:
                        break;
                }
            }
            return hasAccessRight;
        }
    }
    #endregion
}
