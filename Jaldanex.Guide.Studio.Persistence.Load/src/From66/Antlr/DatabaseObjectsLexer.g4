// Tokens of the database object files stored by 6.6 and 6.7 (the project file and *.gdata).
// Generated code: see README.md, "Generated parsers".
lexer grammar DatabaseObjectsLexer;

VERSION : '@version' -> pushMode(VERSION_MODE) ;
NULL : 'null' ;
BOOL : 'true' | 'false' ;
HEX : '0' [xX] [0-9a-fA-F]+ ;
FLOAT : '-'? [0-9]+ '.' [0-9]+ ([eE] [+-]? [0-9]+)? [fF]? | '-'? [0-9]+ [fF] ;
INT : '-'? [0-9]+ ;
STRING : '"' ('\\' . | ~["\\\r\n])* '"' ;
NAME : [a-zA-Z_] [a-zA-Z0-9_]* ;
AT : '@' ;
HASH : '#' ;
COLON : ':' ;
ASSIGN : '=' ;
SEMI : ';' ;
COMMA : ',' ;
LBRACE : '{' ;
RBRACE : '}' ;
LBRACKET : '[' ;
RBRACKET : ']' ;
// 6.6 writes the arguments of a generic type in parentheses: objectref(GtfLabel).
LPAREN : '(' ;
RPAREN : ')' ;
COMMENT : '//' ~[\r\n]* -> skip ;
WS : [ \t\r\n]+ -> skip ;

// "@version 6.6.0.1234" up to the end of its line: major.minor.subminor.revision and an optional suffix.
mode VERSION_MODE;
VERSION_NUMBER : [0-9]+ ;
VERSION_DOT : '.' ;
VERSION_SUFFIX : ~[0-9. \t\r\n] ~[ \t\r\n]* ;
VERSION_SPACE : [ \t]+ -> skip ;
VERSION_END : [\r\n]+ -> skip, popMode ;
