/*
 * Header view model that carries only text. Equality and hash code depend on that text alone, so
 * two instances with the same header are equal.
 */
using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    public class MiscellaneousContextHeaderViewModel : BindableBase
    {
        #region Properties

        public string Header { get; }

        #endregion

        #region Constructor(s) & destructor

        public MiscellaneousContextHeaderViewModel(string header)
        {
            Header = header;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            // A null Header on both sides counts as equal.
            return obj is MiscellaneousContextHeaderViewModel other &&
                   Header == other.Header;
        }

        public override int GetHashCode()
        {
            var hashCode = System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Header);
            return hashCode;
        }

        #endregion
    }
}
