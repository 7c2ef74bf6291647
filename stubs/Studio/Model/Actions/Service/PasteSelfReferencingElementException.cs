// Stand-in for the Studio editor (host program, not in this repository): thrown when an element is pasted
// into itself or below itself.
using System;

namespace Jaldanex.Guide.Studio.Model.Actions.Service
{
    public class PasteSelfReferencingElementException : Exception
    {
        public PasteSelfReferencingElementException(string message) : base(message)
        {
        }
    }
}
