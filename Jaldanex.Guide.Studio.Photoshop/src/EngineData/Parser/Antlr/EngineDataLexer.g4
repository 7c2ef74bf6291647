/*
 * Tokens of the text engine data of a Photoshop text layer (the "EngineData" of its TySh
 * descriptor), read as Latin-1 so that each byte is one character.
 * TEXT drops the parentheses, the backslash escapes and the UTF-16 byte order mark, leaving the
 * UTF-16BE bytes of the string; the parser visitor decodes them.
 */
lexer grammar EngineDataLexer;

NODE_START : '<<' ;
NODE_END : '>>' ;
ARRAY_START : '[' ;
ARRAY_END : ']' ;
SLASH : '/' ;

BOOLEAN : 'true' | 'false' ;
FLOAT : '-'? ( [0-9]+ '.' [0-9]* | '.' [0-9]+ ) ;
INT : '-'? [0-9]+ ;
ID : [a-zA-Z_] [a-zA-Z0-9_]* ;

TEXT : '(' ( '\\' . | ~[\\)] )* ')'
    {
        string text = System.Text.RegularExpressions.Regex.Replace(Text.Substring(1, Text.Length - 2), "\\\\(.)", m => m.Groups[1].Value, System.Text.RegularExpressions.RegexOptions.Singleline);
        Text = text.StartsWith("\u00FE\u00FF") ? text.Substring(2) : text;
    } ;

WS : [ \t\r\n]+ -> skip ;
