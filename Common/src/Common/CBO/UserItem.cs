/*
 * Serializable user record that implements IPrincipal through a GenericIdentity built from the
 * user name, and also holds an id, a comment, an administrator flag and a password hash. FullName
 * joins the identity name with the comment, and ToString returns it. GetUserItem resolves a user
 * id against an ordered dictionary and falls back to a placeholder user named from a resource
 * string.
 */
using System;
using System.Collections.Specialized;
using System.Security.Principal;
using Raltanex.Common.Properties;

namespace Common.CBO
{
    #region UserItem
    [Serializable]
    public class UserItem : IPrincipal
    {
        protected UInt16 id;
        protected DateTime timeStamp;
        protected string comment;

        /// <summary>
        /// Leaves Identity null until CreateIdentity is called, and FullName and ToString read
        /// Identity.Name, so that call has to come first.
        /// </summary>
        public UserItem() {}

        public UserItem(string userName)
        {
            CreateIdentity(userName);
        }

        public void CreateIdentity(string userName)
        {
            identity = new GenericIdentity(userName);
        }

        public UInt16 Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return timeStamp;
            }
            set
            {
                timeStamp = value;
            }
        }

        public DateTime DateOfInsertToSystem
        {
            get;
            set;
        }

        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }
        }

        /// <summary>
        /// Example: identity name "user1" with comment "admin" gives "user1 (admin)", while a null
        /// or empty comment gives just "user1".
        /// </summary>
        public string FullName
        {
            get
            {
                if (!string.IsNullOrEmpty(Comment))
                    return Identity.Name + " (" + Comment + ")";

                return Identity.Name;
            }
        }

        bool isAdministrator;
        public bool IsAdministrator
        {
            get
            {
                return isAdministrator;
            }
            set
            {
                isAdministrator = value;
            }
        }

        byte[] passwordAsHash;
        public byte[] PasswordAsHash
        {
            get
            {
                return passwordAsHash;
            }
            set
            {
                passwordAsHash = value;
            }
        }
        
        IIdentity identity;
        public IIdentity Identity
        {
            get
            {
                return identity;
            }
        }

        /// <summary>
        /// Roles are not supported, and any call throws NotSupportedException.
        /// </summary>
        public bool IsInRole(string role)
        {
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            return this.FullName;
        }

        /// <summary>
        /// Lookup is by key with a boxed UInt16, so entries must be keyed with UInt16 values; a key
        /// stored as an int never equals it. The as cast yields null if the stored value is not a
        /// UserItem.
        /// </summary>
        public static UserItem GetUserItem(OrderedDictionary allUsers, UInt16 userId)
        {
            // The cast to object selects the key indexer. Without it, the UInt16 would widen to
            // int and pick OrderedDictionary's positional indexer.
            if (allUsers.Contains(userId))
                return (allUsers[(object)userId] as UserItem);

            // Create UserItem representing an user who is deleted but as originaly did something on Raltanex.
            UserItem deletedUser = new UserItem(Resources.T006);
            // A new placeholder is built on every miss; it is not cached or added to the
            // dictionary.
            return deletedUser;
        }

    }
    #endregion
}
