/*
 * The text engine data of a Photoshop text layer: nested << /Key value >> nodes whose values are
 * nodes, [ ] arrays, numbers, booleans and ( ) strings.
 * Regenerate EngineDataLexer.cs and EngineDataParser.cs (see README.md) after a change.
 */
parser grammar EngineDataParser;

options { tokenVocab = EngineDataLexer; }

script : node ;

node : NODE_START property* NODE_END ;

property : name value ;

name : SLASH ID ;

value : node | array | int | float | boolean | text ;

int : INT ;

float : FLOAT ;

boolean : BOOLEAN ;

array : ARRAY_START value* ARRAY_END ;

text : TEXT ;
