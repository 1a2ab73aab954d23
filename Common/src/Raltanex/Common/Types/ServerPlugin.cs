using System;
using System.Collections.Generic;
using Raltanex.Common.CBO;

namespace Raltanex.Common.Types
{
    /// <summary>
    /// Defines abstract class for plugins that are running on server.
    /// </summary>
    public abstract class ServerPlugin
    {
        /// <summary>
        /// Defines a method that certain derived plugin can implement in order to do additional work before inserting document.
        /// </summary>
        public virtual void BeforeInsert(bool isInsertingNewVersion, Document document, List<String> fullTextKeys, ref String cancelReason)
        {

        }

        /// <summary>
        /// Defines a method that certain derived plugin can implement in order to do additional work before updating document.
        /// </summary>
        public virtual void BeforeUpdate(Document document, ref String cancelReason)
        {

        }

        /// <summary>
        /// Defines a method that certain derived plugin can implement in order to do additional work before removing document.
        /// </summary>
        public virtual void BeforeRemove(Document document, ref String cancelReason)
        {

        }

        /// <summary>
        /// Defines a string description of this plugin.
        /// </summary>
        /// <returns>string</returns>
        public virtual String Description
        {
            // Defaults to the runtime type's short class name, so every derived plugin has a
            // description without overriding this.
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Defines a string with full name of plugin with namespace.
        /// </summary>
        public String FullName
        {
            get
            {
                // Not virtual: always the namespace-qualified name of the runtime type.
                return this.GetType().FullName;
            }
        }
    }
}
