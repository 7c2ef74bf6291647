/*
 * Runs a migration step over every object that a walk of the transaction's view enters, wrapping
 * each one in a MigrationObject before calling Migrate. Property enter and exit calls push and pop
 * a stack, so its top is the property most recently entered and not yet exited. That property
 * supplies the type name given to the wrapper.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.Migration
{
    internal class MigrationObjectDatabaseWalker : ObjectDatabaseWalker
    {
        private readonly IMigrationControllerInternal _controller;
        private readonly ITransaction _transaction;
        private readonly IMigrationStep _migrationStep;
        private readonly IMigrationLogger _migrationLogger;
        /// <summary>
        /// Properties entered and not yet exited, with the innermost on top.
        /// </summary>
        private readonly Stack<IProperty> _propertyStack;

        public MigrationObjectDatabaseWalker(IMigrationControllerInternal controller, ITransaction tx, IMigrationStep migrationStep, IMigrationLogger migrationLogger = null) : base(tx.View)
        {
            // May be null; it is passed unchanged to every MigrationObject.
            _migrationLogger = migrationLogger;
            _controller = controller;
            _transaction = tx;
            _migrationStep = migrationStep;
            _propertyStack = new Stack<IProperty>();
        }

        protected override WalkerResult EnterObject(IObject obj)
        {
            string type = GetObjectType(obj);
            _migrationStep.Migrate(new MigrationObject(_controller, _transaction, type, obj, _migrationLogger));
            return WalkerResult.Continue;
        }

        /// <summary>
        /// With no enclosing property the name is null. For list references the object's own Type
        /// name is used, and for other values the property's value type name.
        /// </summary>
        private string GetObjectType(IObject obj)
        {
            if (_propertyStack.Count == 0)
            {
                return null;
            }

            IProperty property = _propertyStack.Peek();
            IValue value = property.Value;
            if (value is ObjectReferenceListValue)
            {
                return obj.Type?.Name;
            }

            return value.ValueType?.Name;
        }

        protected override WalkerResult ExitObject(IObject obj)
        {
            return WalkerResult.Continue;
        }

        protected override WalkerResult EnterProperty(IObject obj, IProperty prop)
        {
            _propertyStack.Push(prop);
            return WalkerResult.Continue;
        }

        protected override WalkerResult ExitProperty(IObject obj, IProperty prop)
        {
            _propertyStack.Pop();
            return WalkerResult.Continue;
        }
    }
}
