using System.Linq;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    /// <summary>
    /// Reads the text that a target holds in child elements (inline markup) instead of plain text.
    /// </summary>
    public class TargetTextCreator
    {
        public string GetTextFromChildrenNodes(target theTarget)
        {
            if (theTarget?.Items == null)
            {
                return string.Empty;
            }

            return string.Concat(theTarget.Items.Select(child => child.InnerText));
        }
    }
}
