/*
 * Plugs the From66 generated lexer and parser into the generic DatabaseObjectReader, which drives
 * the whole load flow with this grammar's tokens and rules.
 */
using Antlr4.Runtime;
using Jaldanex.Guide.Studio.Persistence.Load.From66.Antlr;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load.From66
{
  public class DatabaseObjectReader66 : DatabaseObjectReader
  {
    public DatabaseObjectReader66(IFileService fileService)
      : base(fileService)
    {
    }

    protected override ITokenSource CreateLexer(ICharStream stream)
    {
      return new DatabaseObjectsLexer(stream);
    }

    protected override IParser CreateParser(ITokenStream stream)
    {
      return new DatabaseObjectsParser(stream);
    }
  }
}
