/*
 * Names shared by the creator and the extractor for the metadata prop-group and its props, plus
 * the id scheme for segment trans-units.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    internal static class XliffConstants
    {
        public const string ProptypeTargetLanguageId = "targetlanguageid";

        public const string PropTypeSourceLanguageId = "sourcelanguageid";

        public const string PropGroupNameMetadata = "metadata";

        // This means that translateable content is in plaintext
        public const string FileDatatypePlaintext = "plaintext";

        /// <summary>
        /// Joins the item id and the segment index with a dot; index 2 gives the item id followed
        /// by ".2".
        /// </summary>
        public static string GetGroupTransItemId(ObjectId groupId, int transUnitIndex)
        {
            return $"{groupId}.{transUnitIndex}";
        }
    }
}
