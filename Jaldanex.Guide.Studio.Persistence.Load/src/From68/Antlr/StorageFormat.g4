// The type names of the storage format of 6.8: a name with optional type arguments, in parentheses
// or angle brackets, such as objectref(GtfLabel) or propref<object>. LegacyParseTreeBuilder parses
// the type names of a migrated legacy project with the rule type().
// Generated code: see README.md, "Generated parsers".
grammar StorageFormat;

@parser::header {
using Jaldanex.Guide.Studio.Persistence.Load.Tree;
}

@parser::members {
public IParseTreeFactory Factory { get; set; }

public string File { get; set; }

private Location ToLocation(IToken token)
{
    return new Location(File, token.Line, token.Column);
}
}

type returns [ParsedType result]
    @init { var arguments = new List<ParsedType>(); }
    : name=NAME ((LPAREN | LT) a=type { arguments.Add($a.result); } (COMMA b=type { arguments.Add($b.result); })* (RPAREN | GT))?
      { $result = new ParsedType(ToLocation($name), $name.text, arguments); }
    ;

NAME : [a-zA-Z_] [a-zA-Z0-9_]* ;
LPAREN : '(' ;
RPAREN : ')' ;
LT : '<' ;
GT : '>' ;
COMMA : ',' ;
WS : [ \t\r\n]+ -> skip ;
