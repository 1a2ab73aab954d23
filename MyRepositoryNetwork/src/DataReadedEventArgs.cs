/*
 * Event data that carries one NetDataObject, either a received packet or a server status, warning
 * or error, to OnDataReaded handlers.
 */
using System;

namespace MyRepositoryNetwork
{
    public class DataReadedEventArgs : EventArgs
    {
        private NetDataObject _netDataObject;

        public NetDataObject NetDataObject
        {
          get { return _netDataObject; }
          set { _netDataObject = value; }
        }

        public DataReadedEventArgs(NetDataObject netDataObject)
        {
              _netDataObject = netDataObject;
        }
    }
}
