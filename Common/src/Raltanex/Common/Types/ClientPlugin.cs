/*
 * Base class for client plugins, with no-op hooks for insertion and user clicks plus a default
 * icon and tooltip that subclasses can override.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Raltanex.Common.Types
{
    public abstract class ClientPlugin
    {
        public virtual Image ButtonIcon
        {
            get
            {
                return SystemIcons.Application.ToBitmap();
            }
        }

        public virtual string ToolTipText
        {
            get
            {
                // Defaults to the runtime class name, so each derived plugin shows its own type
                // name.
                return GetType().Name;
            }
        }

        public virtual void InsertingStart()
        {
        }

        /// <summary>
        /// cancelReason is passed by ref so an override can hand a message back to the caller.
        /// </summary>
        public virtual void BeforeInsert(bool isInsertingNewVersion, Raltanex.Common.CBO.Document document, List<string> fullTextKeys, ref string cancelReason)
        {
        }

        public virtual void OnUserClick(List<Raltanex.Common.CBO.Document> displayedDocuments, List<Raltanex.Common.CBO.Document> selectedDocuments)
        {
        }
    }
}
