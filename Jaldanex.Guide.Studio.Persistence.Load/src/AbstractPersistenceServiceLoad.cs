/*
 * Adapts a DatabaseObjectReader to IPersistenceServiceLoad. Both Load overloads check their
 * arguments and pass the work to the reader. Any failure other than a PersistenceLoadException is
 * wrapped in one, keeping the original message and the original as inner exception. Subclasses
 * supply only the reader and the version check.
 */
using System;
using System.IO;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
  internal abstract class AbstractPersistenceServiceLoad : IPersistenceServiceLoad
  {
    private readonly DatabaseObjectReader _databaseReader;

    protected AbstractPersistenceServiceLoad(DatabaseObjectReader databaseReader)
    {
      _databaseReader = databaseReader;
    }

    public void Load(IObjectDatabaseView view,
                     Stream serializedObject,
                     string serializedName)
    {
      Precondition.IsNotNull(view, "view");

      try
      {
        _databaseReader.Load(serializedObject, serializedName, view);
      }
      catch (PersistenceLoadException)
      {
        // Rethrown unchanged so that an error already raised as a PersistenceLoadException, such
        // as the reader's version mismatch, is not wrapped a second time.
        throw;
      }
      catch (Exception ex)
      {
        throw new PersistenceLoadException(ex.Message, ex);
      }
    }

    public void Load(IObjectDatabaseView view, string projectFile)
    {
      if (view == null || projectFile == null)
      {
        // Unlike the stream overload, this names no parameter, so a caller cannot tell which
        // argument was null.
        throw new ArgumentNullException();
      }

      try
      {
        _databaseReader.Load(projectFile, view);
      }
      catch (PersistenceLoadException)
      {
        throw;
      }
      catch (Exception ex)
      {
        throw new PersistenceLoadException(ex.Message, ex);
      }
    }

    public abstract bool CanHandleVersion(ApplicationVersion version);
  }
}
