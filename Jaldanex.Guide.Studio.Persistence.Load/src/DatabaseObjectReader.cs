/*
 * Builds an object database from text parsed by an ANTLR lexer and parser that subclasses supply.
 * The file-based Load first requires the project file to exist. It parses that file to fix
 * AppVersion, then parses every .gdata file under its directory and subdirectories inside the same
 * transaction. Any file whose short version differs is rejected. The stream-based Load parses a
 * single document with no version check. Parsing bails on the first syntax error, which is
 * reported with its line, one-based column and file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
  public abstract class DatabaseObjectReader
  {
    private readonly IFileService _fileService;

    protected abstract ITokenSource CreateLexer(ICharStream stream);

    protected abstract IParser CreateParser(ITokenStream stream);

    public ApplicationVersion AppVersion { get; private set; }

    protected DatabaseObjectReader(IFileService fileService)
    {
      _fileService = fileService;
    }

    public void Load(string projectFile, IObjectDatabaseView view)
    {
      if (!_fileService.FileExists(projectFile))
      {
        throw new PersistenceLoadException(Resources.NoProjectFileAbortLoad, null);
      }

      string rootPath = Path.GetDirectoryName(projectFile);
      IEnumerable<string> objectFiles = GetDatabaseObjectFilePath(rootPath,
                                                                  ".gdata",
                                                                  true);

      // One transaction covers every file, so all objects are created within the same scope. It is
      // disposed when the block exits, on success or on exception.
      using (ITransaction transaction = view.Controller.BeginTransaction("V1", view, null))
      {
        ObjectFile root = VisitDatabaseObjectFile(projectFile, transaction);
        // the app version is set to the project app version. Subsequent database object files
        // must be the same version.
        AppVersion = root.Version;
        foreach (var file in objectFiles)
        {
          ObjectFile child = VisitDatabaseObjectFile(file, transaction);
          if (!IsVersionCompatibility(child.Version, AppVersion))
          {
            string message = string.Format(Resources.DifferentFileVersions, file);
            throw new PersistenceLoadException(message, null);
          }
        }

        // Only the project file's object becomes the root. Objects from the child files are parsed
        // into the same transaction but are never set as root.
        view.Controller.Database.Root = root.Object.Id;
      }
    }

    public void Load(Stream serializedObject, string serializedName, IObjectDatabaseView view)
    {
      using (ITransaction transaction = view.Controller.BeginTransaction("V1", view, null))
      {
        // Disposing this StreamReader also closes the caller's stream.
        using (var reader = new StreamReader(serializedObject, Encoding.UTF8))
        {
          ObjectFile root = VisitDatabaseObjectFile(reader, serializedName, transaction);
          view.Controller.Database.Root = root.Object.Id;
        }
      }
    }

    /// <summary>
    /// Only the short forms are compared, so two versions that differ only in the parts
    /// ToShortVersion drops still count as compatible.
    /// </summary>
    private bool IsVersionCompatibility(ApplicationVersion fileVersion, ApplicationVersion appVersion)
    {
      ApplicationVersion fileShortVersion = fileVersion.ToShortVersion();
      ApplicationVersion appShortVersion = appVersion.ToShortVersion();
      return fileShortVersion == appShortVersion;
    }

    private ObjectFile VisitDatabaseObjectFile(string file, ITransaction transaction)
    {
      using (var reader = new StreamReader(file))
      {
        return VisitDatabaseObjectFile(reader, Path.GetFileName(file), transaction);
      }
    }

    private ObjectFile VisitDatabaseObjectFile(TextReader reader, string fileName, ITransaction transaction)
    {
      ObjectFile objectFile;
      try
      {
        ITokenSource lexer = CreateLexerInternal(reader);
        IParser parser = CreateParserInternal(lexer);

        parser.Init(transaction);

        IObject content = parser.ParseFile();

        objectFile = new ObjectFile {
          Version = parser.AppVersion,
          Object = content
        };
      }
      catch (ParseCanceledException pce)
      {
        // Only cancellations caused by a RecognitionException with a known offending token get a
        // richer message; all others propagate unchanged.
        var re = pce.InnerException as RecognitionException;
        if (re == null)
        {
          throw;
        }

        IToken offendingToken = re.OffendingToken;
        if (offendingToken == null)
        {
          throw;
        }

        // ANTLR token columns are zero-based, so the +1 makes the column one-based; a token at
        // column 0 is reported as column 1.
        string rexMessage = string.Format(Resources.RecognitionException,
                                          offendingToken.Line,
                                          offendingToken.Column + 1,
                                          fileName);
        throw new ParseCanceledException(rexMessage, re);
      }

      return objectFile;
    }

    private ITokenSource CreateLexerInternal(TextReader reader)
    {
      var charStream = new UnbufferedCharStream(reader);
      ITokenSource lexer = CreateLexer(charStream);
      // Passing true makes each token copy its text, which is needed because the unbuffered char
      // stream drops characters once they are consumed.
      lexer.TokenFactory = new CommonTokenFactory(true);
      return lexer;
    }

    private IParser CreateParserInternal(ITokenSource lexer)
    {
      var commonTokenStream = new UnbufferedTokenStream(lexer);
      IParser parser = CreateParser(commonTokenStream);
      // BailErrorStrategy throws a ParseCanceledException on the first syntax error, which the
      // catch above handles. No parse tree is built because ParseFile returns the object directly.
      parser.AntlrParser.ErrorHandler = new BailErrorStrategy();
      parser.AntlrParser.BuildParseTree = false;
      return parser;
    }

    private IEnumerable<string> GetDatabaseObjectFilePath(string dirInfo, string extension, bool recursive)
    {
      SearchOption searchOption = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
      string searchPattern = "*" + extension;
      return _fileService.EnumerateFiles(dirInfo, searchPattern, searchOption);
    }

    /// <summary>
    /// Pairs the version a parsed file declares with the root object it produced.
    /// </summary>
    private struct ObjectFile
    {
      public ApplicationVersion Version;
      public IObject Object;
    }
  }
}
