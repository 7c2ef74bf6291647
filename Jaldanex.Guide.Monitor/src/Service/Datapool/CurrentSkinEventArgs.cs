/*
 * Event data that hands a Skin to handlers; it is set once by the constructor and cannot be
 * replaced afterwards.
 */
using System;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    #region Usings
    #endregion

    public class CurrentSkinEventArgs : EventArgs
    {
        #region Construction

        public CurrentSkinEventArgs(Skin skin)
        {
            CurrentSkin = skin;
        }

        #endregion // Construction

        public Skin CurrentSkin { get; private set; }
    }
}
