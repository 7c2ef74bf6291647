namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser.Antlr {

using System;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using IToken = Antlr4.Runtime.IToken;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

/// <summary>
/// This class provides an empty implementation of <see cref="EngineDataParserVisitor{Result}"/>,
/// which can be extended to create a visitor which only needs to handle a subset
/// of the available methods.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation.</typeparam>
/// <remarks>
/// For more information on the Visitor design pattern see
/// <a href="https://en.wikipedia.org/wiki/Visitor_pattern">https://en.wikipedia.org/wiki/Visitor_pattern</a>.
/// </remarks>
[GeneratedCode("ANTLR", "4.7")]
[CLSCompliant(false)]
public class EngineDataParserBaseVisitor<Result> : AbstractParseTreeVisitor<Result>, IEngineDataParserVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.script"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitScript([NotNull] EngineDataParser.ScriptContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.node"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitNode([NotNull] EngineDataParser.NodeContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.property"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitProperty([NotNull] EngineDataParser.PropertyContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.name"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitName([NotNull] EngineDataParser.NameContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.value"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitValue([NotNull] EngineDataParser.ValueContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.int"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitInt([NotNull] EngineDataParser.IntContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.float"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitFloat([NotNull] EngineDataParser.FloatContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.boolean"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitBoolean([NotNull] EngineDataParser.BooleanContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.array"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitArray([NotNull] EngineDataParser.ArrayContext context) {
		return VisitChildren(context);
	}

	/// <summary>
	/// Visit a parse tree produced by <see cref="EngineDataParser.text"/>.
	/// <para>
	/// The default implementation returns the result of calling <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	public virtual Result VisitText([NotNull] EngineDataParser.TextContext context) {
		return VisitChildren(context);
	}
}
} // namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser.Antlr
