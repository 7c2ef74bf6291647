namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Specifies type IDs.
    /// </summary>
    /// <remarks>
    ///     Integral types come in signed and unsigned variants.  While the C++ type <c>int</c>
    ///     is in most cases a signed type, there are architectures supported by GTF where the
    ///     this type is unsigned.  C-style modelled typedef might not be enough to support
    ///     these architectures, therefore gtf type <c>int32_t</c> was introduced along <c>int</c>.
    ///     The GTF types <c>int32_t</c> is a <c>int</c> with explicit bitwidth.
    /// </remarks>
    public enum GtfTypeId
    {
        /// <summary>
        ///     Boolean type.
        /// </summary>
        Bool,

        /// <summary>
        ///     Unsigned 8-bit integer type.
        /// </summary>
        UInt8,

        /// <summary>
        ///     Unsigned 16-bit integer type.
        /// </summary>
        UInt16,

        /// <summary>
        ///     Unsigned 32-bit integer type.
        /// </summary>
        UInt32,

        /// <summary>
        ///     Unsigned 64-bit integer type.
        /// </summary>
        UInt64,

        /// <summary>
        ///     Signed 8-bit integer type.
        /// </summary>
        Int8,

        /// <summary>
        ///     Signed 16-bit integer type.
        /// </summary>
        Int16,

        /// <summary>
        ///     Signed 32-bit integer type.
        /// </summary>
        Int32,

        /// <summary>
        ///     Signed 64-bit integer type.
        /// </summary>
        Int64,

        /// <summary>
        ///     Single-precision floating point number.
        /// </summary>
        Float,

        /// <summary>
        ///     Double-precison floating point number.
        /// </summary>
        Double,

        /// <summary>
        ///     Array of UTF-8 encoded characters.
        /// </summary>
        String,

        /// <summary>
        ///     Array of binary data.
        /// </summary>
        Data,

        /// <summary>
        ///     An unsigned integer type of suitable size to point a memory location.
        /// </summary>
        Uintptr,

        /// <summary>
        ///     Array of Bool.
        /// </summary>
        ListBool,

        /// <summary>
        ///     Array of UInt8.
        /// </summary>
        ListUInt8,

        /// <summary>
        ///     Array of UInt16.
        /// </summary>
        ListUInt16,

        /// <summary>
        ///     Array of UInt32.
        /// </summary>
        ListUInt32,

        /// <summary>
        ///     Array of UInt64.
        /// </summary>
        ListUInt64,

        /// <summary>
        ///     Array of Uintptr.
        /// </summary>
        ListUIntptr,

        /// <summary>
        ///     Array of Int8.
        /// </summary>
        ListInt8,

        /// <summary>
        ///     Array of Int16.
        /// </summary>
        ListInt16,

        /// <summary>
        ///     Array of Int32.
        /// </summary>
        ListInt32,

        /// <summary>
        ///     Array of Int64.
        /// </summary>
        ListInt64,

        /// <summary>
        ///     Array of Float.
        /// </summary>
        ListFloat,

        /// <summary>
        ///     Array of Double.
        /// </summary>
        ListDouble,

        /// <summary>
        ///     Array of String.
        /// </summary>
        ListString,

        /// <summary>
        ///     Array of Data.
        /// </summary>
        ListData,

        /// <summary>
        ///     Color in ARGB format (8bit per color).
        /// </summary>
        Color,

        /// <summary>
        ///     Array of Color.
        /// </summary>
        ListColor,

        /// <summary>
        ///     Datapool item identifier.
        /// </summary>
        DpId,

        /// <summary>
        ///     View identifier.
        /// </summary>
        ViewId,

        /// <summary>
        ///     Statemachine identifier.
        /// </summary>
        StatemachineId,

        /// <summary>
        ///     Popup stack identifier.
        /// </summary>
        PopupstackId,

        /// <summary>
        ///     Template identifier.
        /// </summary>
        TemplateId,

        /// <summary>
        ///     Event identifier.
        /// </summary>
        EventId,

        /// <summary>
        ///     State identifier.
        /// </summary>
        StateId,

        /// <summary>
        ///     Font identifier.
        /// </summary>
        Font,

        /// <summary>
        ///     Array of Font.
        /// </summary>
        ListFont,

        /// <summary>
        ///     Image identifier.
        /// </summary>
        Image,

        /// <summary>
        ///     Array of Image.
        /// </summary>
        ListImage,

        /// <summary>
        ///     Invalid type.
        /// </summary>
        Invalid,

        /// <summary>
        ///     Void type.
        /// </summary>
        Void,

        /// <summary>
        ///     Array of Void.
        /// </summary>
        ListVoid,

        /// <summary>
        ///     Datapool item (constant check).
        /// </summary>
        DpListElementConst,

        /// <summary>
        ///     Datapool item (regular item).
        /// </summary>
        DpListElementItem,

        /// <summary>
        ///     Animation identifier.
        /// </summary>
        Animation,

        /// <summary>
        ///     IBL blob.
        /// </summary>
        IBL,

        /// <summary>
        ///     Array of IBL.
        /// </summary>
        ListIBL,

        /// <summary>
        ///     Bytearray.
        /// </summary>
        Bytearray,

        /// <summary>
        ///     Property container.
        /// </summary>
        PropertyContainer,

        /// <summary>
        ///     Widget identifier.
        /// </summary>
        Widget,

        /// <summary>
        ///     Event identifier.
        /// </summary>
        Event,

        /// <summary>
        ///     Closure.
        /// </summary>
        Closure,

        /// <summary>
        ///     Autoassign.
        /// </summary>
        Autoassign,

        /// <summary>
        ///     Mesh.
        /// </summary>
        Mesh,

        /// <summary>
        ///     Array of Mesh.
        /// </summary>
        ListMesh,

        /// <summary>
        ///     Language identifier.
        /// </summary>
        LanguageId = 59
    }
}
