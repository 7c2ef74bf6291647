/*
 * Supplies the DatabaseObjectReader base with ANTLR factories: CreateLexer wraps a character
 * stream in a DatabaseObjectsLexer, and CreateParser wraps a token stream in a
 * DatabaseObjectsParser.
 */
using Antlr4.Runtime;
using Jaldanex.Guide.Studio.Persistence.Load.From60.Antlr;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load.From60
{
	public class DatabaseObjectReader60 : DatabaseObjectReader
	{
		public DatabaseObjectReader60(IFileService fileService) : base(fileService)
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
