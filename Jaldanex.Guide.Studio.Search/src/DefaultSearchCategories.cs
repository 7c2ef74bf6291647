/*
 * Defines the six built-in search categories as static instances and exports each one as a
 * SearchCategory. The factories refer to the static fields directly, for example States in
 * AbstractStateResultFactory.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The search categories of the result factories in this assembly, exported for the search controller.
    /// </summary>
    public class DefaultSearchCategories
    {
        /// <summary>
        /// The order values run from 10 to 60 in steps of 10 and set the order of the filters; each
        /// category uses the same text for name and tooltip.
        /// </summary>
        public static readonly SearchCategory Views = new SearchCategory("Views", "Views", "Icon.View-S", 10);
        public static readonly SearchCategory Templates = new SearchCategory("Templates", "Templates", "Icon.Template-S", 20);
        public static readonly SearchCategory States = new SearchCategory("States", "States", "Icon.StateMachine-S", 30);
        public static readonly SearchCategory Vtas = new SearchCategory("View transition animations", "View transition animations", "Icon.Animation-S", 40);
        public static readonly SearchCategory Scripts = new SearchCategory("Scripts", "Scripts", "Icon.Script-S", 50);
        public static readonly SearchCategory Properties = new SearchCategory("Properties", "Properties", "Icon.Property-S", 60);

        /// <summary>
        /// Each exported property returns the static instance itself. This matters because
        /// SearchCategory does not override Equals, so the category a factory returns matches an
        /// exported one only by reference.
        /// </summary>
        [Export(typeof(SearchCategory))]
        public SearchCategory ViewsCategory => Views;

        [Export(typeof(SearchCategory))]
        public SearchCategory TemplatesCategory => Templates;

        [Export(typeof(SearchCategory))]
        public SearchCategory StatesCategory => States;

        [Export(typeof(SearchCategory))]
        public SearchCategory VtasCategory => Vtas;

        [Export(typeof(SearchCategory))]
        public SearchCategory ScriptsCategory => Scripts;

        [Export(typeof(SearchCategory))]
        public SearchCategory PropertiesCategory => Properties;
    }
}
