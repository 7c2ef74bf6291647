namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser.Antlr {

using System;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using IToken = Antlr4.Runtime.IToken;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

/// <summary>
/// This interface defines a complete generic visitor for a parse tree produced
/// by <see cref="EngineDataParser"/>.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation.</typeparam>
/// <remarks>
/// For more information on the Visitor design pattern see
/// <a href="https://en.wikipedia.org/wiki/Visitor_pattern">https://en.wikipedia.org/wiki/Visitor_pattern</a>.
/// </remarks>
[GeneratedCode("ANTLR", "4.7")]
[CLSCompliant(false)]
public interface IEngineDataParserVisitor<Result> : IParseTreeVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.script"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitScript([NotNull] EngineDataParser.ScriptContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.node"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNode([NotNull] EngineDataParser.NodeContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.property"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitProperty([NotNull] EngineDataParser.PropertyContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitName([NotNull] EngineDataParser.NameContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitValue([NotNull] EngineDataParser.ValueContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.int"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitInt([NotNull] EngineDataParser.IntContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.float"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFloat([NotNull] EngineDataParser.FloatContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.boolean"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitBoolean([NotNull] EngineDataParser.BooleanContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.array"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitArray([NotNull] EngineDataParser.ArrayContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.text"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitText([NotNull] EngineDataParser.TextContext context);
}
} // namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser.Antlr
