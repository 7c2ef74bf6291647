/*
 * Event data for Script.ScriptChanged: the kind of change and the affected file paths. Script
 * raises it with Changed or Deleted and a one-element list.
 */
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Scripting.Model
{
    public class ScriptChangeEventArgs : EventArgs
    {
        public enum ScriptChangeType
        {
            Changed,
            Renamed,
            Deleted
        }


        public ScriptChangeEventArgs(ScriptChangeType changeType, IList<string> fileNames)
        {
            ChangeType = changeType;
            FileNames = fileNames;
        }

        public ScriptChangeType ChangeType { get; }
        public IList<string> FileNames { get; }
    }
}
