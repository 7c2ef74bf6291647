/*
 * A placeholder value type built from a dynamic type loader, taking its Name from that loader.
 * Equals and GetHashCode use only Name, so two instances with the same name are equal even if
 * IsReference differs. Attaching is not supported, and GetAttached returns null.
 */
using System;

using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
  public class LoadingType : IValueType
  {
    private IDynamicTypeLoader _loader;
    public string Name { get; set; }

    public IDynamicTypeLoader Loader
    {
      get
      {
        return _loader;
      }
      set
      {
        Precondition.IsNotNull(value, "loader");
        _loader = value;
        // Name is reset on every loader assignment, so a value set directly on Name is overwritten
        // by the next loader change.
        Name = _loader.GetName();
      }
    }

    public bool IsReference { get; }

    public LoadingType(IDynamicTypeLoader loader, bool isReference = false)
    {
      Loader = loader;
      IsReference = isReference;
    }

    public override string ToString()
    {
      return Name;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      if (obj == null)
      {
        return false;
      }

      if (GetType() != obj.GetType())
      {
        return false;
      }

      var type = (LoadingType)obj;
      return Equals(Name, type.Name);
    }

    public override int GetHashCode()
    {
      return (Name != null ? Name.GetHashCode() : 0);
    }

    public void Attach<T>(T value) where T : class
    {
      throw new NotSupportedException();
    }

    public T GetAttached<T>() where T : class
    {
      return null;
    }
  }
}
