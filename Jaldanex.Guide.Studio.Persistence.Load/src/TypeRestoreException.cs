/*
 * Signals a failed type restore; the constructor taking a type name chains to the message-only
 * one, then records that name.
 */
using System;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
   /// <summary>
   /// This exception is raised when a type fails to restore. The type name and error message should be logged
   /// before the exception is thrown.
   /// </summary>
   public class TypeRestoreException : Exception
   {
      /// <summary>
      /// Stays null when built through the message-only constructor.
      /// </summary>
      public string TypeName { get; private set; }

      public TypeRestoreException( string msg, Exception inner = null )
         : base( msg, inner )
      {

      }

      public TypeRestoreException( string msg, string typeName, Exception inner = null )
         : this( msg, inner )
      {
         TypeName = typeName;
      }

   }

}
