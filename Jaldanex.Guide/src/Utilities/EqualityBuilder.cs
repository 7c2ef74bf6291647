using System.Collections;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides a chained interface for comparing two objects.
    /// </summary>
    public class EqualityBuilder
    {
        /// <summary>
        /// Creates a new instance of the <see cref="EqualityBuilder"/> class.
        /// </summary>
        /// <returns>The new <see cref="EqualityBuilder"/>.</returns>
        public static EqualityBuilder Create()
        {
            return new EqualityBuilder();
        }

        /// <summary>
        /// Gets whether the comparison was successfull.
        /// </summary>
        public bool Result { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EqualityBuilder"/> class.
        /// </summary>
        private EqualityBuilder()
        {
            Result = true;
        }

        /// <summary>
        /// Compares the specified objects.
        /// </summary>
        /// <param name="left">The left object.</param>
        /// <param name="right">The right object.</param>
        /// <returns><see cref="EqualityBuilder"/> instance.</returns>
        public EqualityBuilder Compare(object left, object right)
        {
            if (!Result)
            {
                return this;
            }

            if (left == right)
            {
                return this;
            }

            var leftEnumerable = left as IEnumerable;
            if (leftEnumerable != null)
            {
                var rightEnumerable = right as IEnumerable;
                if (rightEnumerable != null)
                {
                    return CompareEnumerables(leftEnumerable, rightEnumerable);
                }
            }
            
            Result =  object.Equals(left, right);

            return this;
        }

        /// <summary>
        /// Compares the specified objects.
        /// </summary>
        /// <param name="left">The left object.</param>
        /// <param name="right">The right object.</param>
        /// <returns><see cref="EqualityBuilder"/> instance.</returns>
        public EqualityBuilder CompareReferences(object left, object right)
        {
            if (!Result)
            {
                return this;
            }

            Result = left == right;

            return this;
        }

        /// <summary>
        /// Compares the specified collections.
        /// </summary>
        /// <param name="left">The left object.</param>
        /// <param name="right">The right object.</param>
        /// <returns><see cref="EqualityBuilder"/> instance.</returns>
        public EqualityBuilder CompareEnumerables(IEnumerable left, IEnumerable right)
        {
            if (!Result)
            {
                return this;
            }
            
            if (ReferenceEquals(left, right))
            {
                return this;
            }

            if (left == null || right == null)
            {
                Result = false;
                return this;
            }

            var leftEnumerator = left.GetEnumerator();
            var rightEnumerator = right.GetEnumerator();

            while (leftEnumerator.MoveNext())
            {
                if (!rightEnumerator.MoveNext())
                {
                    Result = false;  //right has less items than left
                    return this;
                }

                Compare(leftEnumerator.Current, rightEnumerator.Current);
                if (!Result)
                {
                    return this;
                }
            }

            if (rightEnumerator.MoveNext())
            {
                Result = false; // left has less items than right
            }

            return this;
        }
    }
}
