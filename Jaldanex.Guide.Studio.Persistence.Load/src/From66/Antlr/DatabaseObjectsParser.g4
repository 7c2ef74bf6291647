// Database object file stored by 6.6 and 6.7: a version line, then one object with its properties:
//
//   @version 6.6.0.1234
//   1 project {
//     name : string = "Demo";
//     size : int = 0x20;                       // also -3, 1.5f, true, "text\n", null
//     screen : GtfScreen = 2 GtfScreen { };    // a child object: id, type, properties
//     other : GtfScreen = @3;                  // a child object stored in another file
//     link : objectref(GtfScreen) = @2;        // a reference to an object
//     width : propref(int) = @2#1;             // a reference to property 1 (the first) of object 2
//     items : int_list = [1, 2];               // lists of ints, floats, bools, strings,
//     none : int_list = int[];                 // objects, @ids or @id#property; an empty list
//   }                                          // is [] (objects) or int[], float[], bool[],
//                                              // string[], propref[]
//
// The parser creates the objects in the transaction given to Init as it reads them.
// Generated code: see README.md, "Generated parsers".
parser grammar DatabaseObjectsParser;

options {
    tokenVocab = DatabaseObjectsLexer;
    superClass = DatabaseObjectsParserBase;
}

@header {
using System.Collections.Immutable;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
}

@members {
public override IObject ParseFile()
{
    return file().result;
}
}

file returns [IObject result]
    : header o=object EOF { $result = $o.result; }
    ;

header
    : VERSION major=VERSION_NUMBER VERSION_DOT minor=VERSION_NUMBER VERSION_DOT subminor=VERSION_NUMBER
      VERSION_DOT revision=VERSION_NUMBER suffix=VERSION_SUFFIX?
      { AppVersion = ParserUtils.CreateVersion($major, $minor, $subminor, $revision, $suffix); }
    ;

object returns [IObject result]
    : id=INT t=type { $result = CreateObject($id, $t.result); } LBRACE property[$result]* RBRACE
    ;

property[IObject owner]
    : name=NAME COLON t=type ASSIGN v=value[$t.result] SEMI { AddProperty($owner, $name, $v.result); }
    ;

type returns [IValueType result]
    : l=typeLoader { $result = ParserUtils.CreateTypeFromLoader($l.result, $l.result.IsReferenceType()); }
    ;

typeLoader returns [IDynamicTypeLoader result]
    @init { var arguments = new List<IDynamicTypeLoader>(); }
    : name=NAME (LPAREN a=typeLoader { arguments.Add($a.result); } (COMMA b=typeLoader { arguments.Add($b.result); })* RPAREN)?
      { $result = CreateTypeLoader($name, arguments); }
    ;

value[IValueType valueType] returns [IValue result]
    : i=integer { $result = new IntValue($i.result, $valueType); }
    | f=FLOAT { $result = new FloatValue(ParserUtils.ParseFloat($f.text), $valueType); }
    | b=BOOL { $result = new BoolValue(ParserUtils.ParseBool($b.text), $valueType); }
    | s=STRING { $result = new StringValue(Unquote($s), $valueType); }
    | NULL { $result = new ObjectReferenceValue(ObjectReference.NoObject, $valueType); }
    | r=objectReference { $result = new ObjectReferenceValue($r.result, $valueType); }
    | p=propertyReference { $result = new PropertyReferenceValue($p.result, $valueType); }
    | o=object { $result = new ObjectReferenceValue($o.result.Id, $valueType); }
    | LBRACKET RBRACKET { $result = new ObjectReferenceListValue(ImmutableList<ObjectReference>.Empty, $valueType); }
    | k=NAME LBRACKET RBRACKET { $result = CreateEmptyList($k, $valueType); }
    | LBRACKET l=list[$valueType] RBRACKET { $result = $l.result; }
    ;

list[IValueType valueType] returns [IValue result]
    @init {
    var ints = ImmutableList.CreateBuilder<int>();
    var floats = ImmutableList.CreateBuilder<float>();
    var bools = ImmutableList.CreateBuilder<bool>();
    var strings = ImmutableList.CreateBuilder<string>();
    var objects = ImmutableList.CreateBuilder<ObjectReference>();
    var properties = ImmutableList.CreateBuilder<PropertyReference>();
    }
    : i=integer { ints.Add($i.result); } (COMMA j=integer { ints.Add($j.result); })*
      { $result = new IntListValue(ints.ToImmutable(), $valueType); }
    | f=FLOAT { floats.Add(ParserUtils.ParseFloat($f.text)); } (COMMA g=FLOAT { floats.Add(ParserUtils.ParseFloat($g.text)); })*
      { $result = new FloatListValue(floats.ToImmutable(), $valueType); }
    | b=BOOL { bools.Add(ParserUtils.ParseBool($b.text)); } (COMMA c=BOOL { bools.Add(ParserUtils.ParseBool($c.text)); })*
      { $result = new BoolListValue(bools.ToImmutable(), $valueType); }
    | s=STRING { strings.Add(Unquote($s)); } (COMMA t=STRING { strings.Add(Unquote($t)); })*
      { $result = new StringListValue(strings.ToImmutable(), $valueType); }
    | o=objectItem { objects.Add($o.result); } (COMMA p=objectItem { objects.Add($p.result); })*
      { $result = new ObjectReferenceListValue(objects.ToImmutable(), $valueType); }
    | q=propertyReference { properties.Add($q.result); } (COMMA r=propertyReference { properties.Add($r.result); })*
      { $result = new PropertyReferenceListValue(properties.ToImmutable(), $valueType); }
    ;

objectItem returns [ObjectReference result]
    : r=objectReference { $result = $r.result; }
    | o=object { $result = new ObjectReference($o.result.Id); }
    | NULL { $result = ObjectReference.NoObject; }
    ;

objectReference returns [ObjectReference result]
    : AT id=INT { $result = new ObjectReference(ToObjectId($id)); }
    ;

propertyReference returns [PropertyReference result]
    : AT id=INT HASH pid=INT { $result = new PropertyReference(ToObjectId($id), ParserUtils.ParseInt($pid.text), null); }
    ;

integer returns [int result]
    : i=INT { $result = ParserUtils.ParseInt($i.text); }
    | h=HEX { $result = ParserUtils.ParseHexInt($h.text); }
    ;
