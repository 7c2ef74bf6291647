/*
 * Derived constructors always chain here, giving each instance a new random Guid.
 */
using System;

namespace Jaldanex.Guide.Studio.SceneGraph
{
   public abstract class SceneElementDescriptor
   {
      public string Name { get; set; }

      /// <summary>
      /// Private setter: subclasses and callers cannot reassign it.
      /// </summary>
      public Guid Guid { get; private set; }

      protected SceneElementDescriptor()
      {
         Guid = Guid.NewGuid();
      }
   }
}
