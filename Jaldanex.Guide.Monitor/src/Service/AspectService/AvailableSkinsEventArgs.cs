using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Service.AspectService
{
    public class AvailableSkinsEventArgs : EventArgs
    {
        /// <summary>
        /// List contains all available <see cref="Model.Skin"/> on the system.
        /// </summary>
        public IEnumerable<Model.Skin> AvailableSkins { get; private set; }

        public AvailableSkinsEventArgs(IEnumerable<Model.Skin> skins)
        {
            AvailableSkins = skins;
        }
    }
}
