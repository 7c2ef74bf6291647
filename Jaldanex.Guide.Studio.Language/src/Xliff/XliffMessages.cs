/*
 * Error texts for reading XLIFF language files. They cover ids, target values, metadata and header
 * attributes. Entries with {0} are format strings that take one argument; the rest are used as
 * they are.
 */
namespace Jaldanex.Guide.Studio.Language.Xliff
{
    static class XliffMessages
    {
        public const string MSG_MISSING_TARGET_VALUE = "trans-unit with ID '{0}' has no target value";
        public const string MSG_MISSING_PROJECT_ID = "File has no project ID";
        public const string MSG_INVALID_XLIFF_EXTENSION = "File has invalid extension, expecting xliff";
        /// <summary>
        /// For a list stored as a group, each item's trans-unit id must match the group id combined
        /// with the item's index.
        /// </summary>
        public const string MSG_INVALID_GROUP_TRANSUNIT_ID = "List item has wrong ID '@{0}' that does not match group ID and index";
        /// <summary>
        /// A target may hold text directly or in child elements, but not both.
        /// </summary>
        public const string MSG_INVALID_TARGET_STRUCTURE = "{0} has text both in children and target";
        public const string MSG_INVALID_PRODUCT_VERSION = "product-version is missing";
        public const string MSG_INVALID_ELEMENT_HAS_NOT_ID = "{0} does not contain id";
        public const string MSG_INVALID_OBJECT_ID = "Id '{0}' should have 32 digits, 4 dashes and must contain hexadecimal characters";
        public const string MSG_INVALID_METADATA_MISSING = "metadata is missing";
        public const string MSG_INVALID_TARGET_LANGUAGE_ID = "Property targetlanguageid is missing";
        public const string MSG_INVALID_PRODUCT_NAME_MISSING = "product-name is missing";
        public const string MSG_INVALID_PRODUCT_NAME_IS_NOT_EB_GUIDE = "Value of product-name should be EB GUIDE Studio";
        public const string MSG_INVALID_DATATYPE_MISSING = "datatype is missing";
        public const string MSG_INVALID_DATATYPE_IS_NOT_PLAIN_TEXT = "Value of datatype should be plaintext";
        public const string MSG_MISSING_FILE_NODE = "The file node is missing from the xliff";
    }
}
