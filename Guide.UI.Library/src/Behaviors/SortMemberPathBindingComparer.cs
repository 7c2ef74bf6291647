using System.Collections;
using System.Windows;
using Jaldanex.Guide.Ui.Tools.Binding;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    ///     Sort Member Path Binding Comparer is a comparer which enables the creation
    ///     of custom compare behavior on custom data types. Such data type can be defined
    ///     as sub layer of an member of the parent object. It is possible to dive deep
    ///     in the child object.
    /// </summary>
    public abstract class SortMemberPathBindingComparer : ISortMemberPathComparer, IComparer
    {
        #region Fields

        private BindingEvaluator _evaluator;

        #endregion

        #region Abstract Interface

        /// <summary>
        ///     Compares two given object as deep child members.
        /// </summary>
        /// <param name="x"> Left object to compare </param>
        /// <param name="y"> Right object to compare </param>
        /// <returns> Compare result </returns>
        protected abstract int CompareOverride(object x, object y);

        #endregion

        /// <inheritdoc />
        public void SetSortMemberPath(string path)
        {
            _evaluator = new BindingEvaluator(new PropertyPath(path));
        }

        /// <inheritdoc />
        public int Compare(object x, object y)
        {
            object xValue = GetValue(x);
            object yValue = GetValue(y);

            return CompareOverride(xValue, yValue);
        }

        private object GetValue(object o)
        {
            return _evaluator?.Evaluate(o) ?? o;
        }
    }
}
