/*
 * Static helpers the parsers use to turn token text into values such as versions, integers, hex
 * numbers, ids, floats and booleans. They also build dynamic type loaders looked up by name. Type
 * creators are collected once, on first use of the class, from the plugin container and keyed by
 * Id. Two creators sharing an Id would make ToDictionary throw during that initialization.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Antlr4.Runtime;
using Jaldanex.Guide.PluginLoader;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;
using log4net;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
  internal static class ParserUtils
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(ParserUtils));

    private static readonly IDictionary<string, IDynamicTypeCreator> TypeCreators =
      Container.Instance.GetExportedValues<IDynamicTypeCreator>()
        .ToDictionary(n => n.Id, n => n);

    /// <summary>
    /// A single shared placeholder type; unlike LoadingType, it carries no loader.
    /// </summary>
    public static readonly IValueType LoadingType = new LoadingObjectType();

    public static string GetText(this IToken t)
    {
      return t.Text;
    }

    public static ApplicationVersion CreateVersion(IToken major,
                                                   IToken minor,
                                                   IToken subminor,
                                                   IToken revision,
                                                   IToken suffix)
    {
      return new ApplicationVersion(ParseInt(GetText(major)),
                                    ParseInt(GetText(minor)),
                                    ParseInt(GetText(subminor)),
                                    ParseLong(GetText(revision)),
                                    GetOptionalText(suffix));
    }

    public static string GetOptionalText(this IToken token)
    {
      // A missing optional token yields an empty string rather than null.
      return token != null ? GetText(token) : string.Empty;
    }

    public static int ParseInt(string text)
    {
      return int.Parse(text);
    }

    public static long ParseLong(string text)
    {
      return long.Parse(text);
    }

    public static int ParseHexInt(string text)
    {
      // The first two characters, a prefix such as 0x, are skipped. The unsigned parse followed by
      // an unchecked cast wraps large values, so 0xFFFFFFFF gives -1.
      uint result = uint.Parse(text.Substring(2), NumberStyles.HexNumber);
      return (int)result;
    }

    public static int ParseId(string text)
    {
      // The text is parsed as a long and then truncated to int, so an id beyond the int range
      // wraps instead of failing; 4294967297 gives 1.
      return (int)long.Parse(text);
    }

    public static float ParseFloat(string text)
    {
      // A trailing f or F suffix is removed before parsing, so "1.5f" becomes "1.5".
      if (text.ToLowerInvariant().EndsWith("f"))
      {
        text = text.Replace("F", string.Empty);
        text = text.Replace("f", string.Empty);
      }

      float val;
      if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
      {
        return val;
      }

      // Unparseable text is logged and read as 0 instead of throwing.
      Logger.Error("Parsing float value failed: " + text);
      return 0;
    }

    public static bool ParseBool(string value)
    {
      return bool.Parse(value);
    }

    public static IValueType CreateTypeFromLoader(IDynamicTypeLoader typeLoader, bool isReference)
    {
      var type = new LoadingType(typeLoader, isReference);
      return type;
    }

    public static IDynamicTypeLoader CreateDynamicTypeLoader(string name,
                                                             IEnumerable<IDynamicTypeLoader> argumentLoaders)
    {
      IDynamicTypeCreator creator;
      TypeCreators.TryGetValue(name, out creator);

      // An unknown name yields null rather than an exception.
      if (creator == null)
      {
        return null;
      }

      IDynamicTypeLoader loader = creator.CreateLoader();
      // The argument loaders are turned into a list before they are handed over.
      loader.SetArguments(argumentLoaders.ToList());
      return loader;
    }

    private class LoadingObjectType : IValueType
    {
      public string Name { get; set; }
      public bool IsReference { get; }

      public LoadingObjectType()
      {
        Name = "LoadingObjectType";
        IsReference = false;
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
}
