/*
 * Declares the contracts shared by migration steps. A step names the SourceVersion it migrates
 * from and receives one object per Migrate call. It works on that object through IMigrationObject
 * and IMigrationProperty and reports changes through IMigrationLogger. The steps shown read
 * children and properties through these wrappers and turn to ExecuteSpecial for raw ITransaction
 * work such as creating objects.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Migration
{
    /// <summary>
    /// Implementations are exported through MEF with [Export(typeof(IMigrationStep))]. The steps
    /// shown each test inside Migrate whether the object is one they change, and return without
    /// edits otherwise.
    /// </summary>
    public interface IMigrationStep
    {
        ApplicationVersion SourceVersion { get; }
        void Migrate(IMigrationObject migrationObj);
    }

    /// <summary>
    /// Adds FinalizeMigration, a hook without an object argument, for work not tied to a single
    /// object.
    /// </summary>
    public interface IFinalMigrationStep : IMigrationStep
    {
        void FinalizeMigration();
    }

    /// <summary>
    /// StartLogging takes the project file and the old and new version strings. The Log members
    /// record single changes or errors, and FinalizeLogging and IsMigratedWithSuccess receive the
    /// end state.
    /// </summary>
    public interface IMigrationLogger
    {
        void StartLogging(string projectFile, string oldVersion, string newVersion);

        void LogMessage(string format, params object[] args);

        void LogObjectRemoveProperty(IMigrationObject @object, IProperty property);

        void LogObjectAddProperty(IMigrationObject @object, IProperty property);

        void LogObjectInsertProperty(IMigrationObject @object, IProperty property);

        void LogObjectChangeValueType(IMigrationObject @object, string oldValueType);

        void LogPropertyNameChanged(IObject @object, IProperty property, string oldPropertyName);

        void LogPropertyChangeValueType(IObject @object, IProperty property, string oldPropertyValueType);

        void LogConvertPropertyToObject(IObject @object, IProperty property);
        void LogPropertySetValue(IMigrationObject @object, IProperty property);

        void LogErrorMessage(string format, params object[] args);

        void LogErrorMessage(IMigrationObject triggerList, string message);

        void LogErrorUnableToFindProperty(string name);

        void LogErrorUnableToRemoveProperty(IObject @object, IProperty property);

        void LogErrorUnableToAddProperty(IObject @object, string propertyName);

        void LogErrorUnableToInsertProperty(IObject @object, string propertyName);

        void LogErrorUnableToChangeTypeOfObject(IObject @object, string newType);

        void LogErrorObjectWithIdHasNoProperty(IObject @object, IProperty property);

        void LogErrorUnableToRenameValueType(IProperty property);

        void LogErrorUnableToConvertPropertyToObject(IProperty property);

        void FinalizeLogging();

        void IsMigratedWithSuccess(bool successfullyMigrated);
    }

    /// <summary>
    /// The new modifier declares MarkAsDeleted as a member of this interface, separate from any
    /// inherited member with the same signature.
    /// </summary>
    internal interface IMigrationControllerInternal : ILegacyMigrationController
    {
        new void MarkAsDeleted(IMigrationObject obj);
    }

    /// <summary>
    /// Wraps one object in the database. The type tests compare TypeName by equality, substring,
    /// pattern or suffix, while the mutators change properties, children or type through the
    /// wrapper.
    /// </summary>
    public interface IMigrationObject
    {
        ObjectId Id { get; }
        IObjectDatabaseView View { get; }
        string TypeName { get; }
        IMigrationLogger Logger { get; }

        bool TypeNameEquals(string expectedTypeName);
        bool TypeNameContains(string expectedTypeName);
        bool TypeNameMatches(string pattern);
        bool TypeNameEndsWith(string expectedTypeName);
        IMigrationObject GetParent();
        IMigrationObject GetChildByName(string name);
        IEnumerable<IMigrationObject> GetChildrenByType(string typeName);
        IEnumerable<IMigrationObject> GetChildren();
        IEnumerable<IMigrationProperty> GetProperties();
        bool HasProperty(string name);
        IMigrationProperty FindProperty(string name);
        void ChangeType(IValueType newType);
        void RenameType(string newTypeName);
        void RemoveProperty(string name);
        void RemoveProperty(int id);
        IMigrationProperty AddProperty(string name, IValue value);
        IMigrationProperty InsertProperty(int index, string name, IValue value);
        void RemovePropertiesByType(string propertyTypeName);
        void MoveProperty(string propertyName, IMigrationObject target);
        ObjectId CloneObject(IObjectDatabaseCopier copier);
        IMigrationObject CloneMigrationObject(IObjectDatabaseCopier copier);
        /// <summary>
        /// Runs the given action with a transaction; the steps shown pass lambdas that capture the
        /// wrapper and use its Id for direct transaction calls.
        /// </summary>
        void ExecuteSpecial(Action<ITransaction> action);
        IMigrationObject AddChild(string childName, string typeName);
        IMigrationObject InsertChild(int index, string childName, string typeName);
        IMigrationObject Refresh();
    }

    public interface IMigrationProperty
    {
        string Name { get; }
        IValueType ValueType { get; }
        string ValueTypeName { get; }
        int PropertyId { get; }

        bool IsObjectReference();
        bool IsPropertyReference();
        bool IsReferenceToObjectReference(string objectTargetTypeName);
        string GetReferenceToObjectReferenceType();
        ObjectId GetReferencedObjectId();
        IMigrationObject GetReferencedObject();
        IMigrationProperty GetReferencedProperty();
        IMigrationObject GetParentObject();
        void RemovePropertyFromTemplateInterface();

        void RenameProperty(string name);

        /// <summary>
        /// The steps shown read StringValue and IntValue this way and treat a null result as no
        /// usable value.
        /// </summary>
        T Value<T>() where T : IValue;

        void SetValue(IValue newValue);

        void SetValue(int value);

        bool ValueTypeNameEquals(string expectedTypeName);

        bool ValueTypeNameContains(string typeName);

        void RenameValueType(string valueTypeName);
        void RenameObjectReferenceType(string valueTypeName);
        void RenamePropertyReferenceType(string valueTypeName);

        IMigrationObject ConvertToObject(IValueType valueType);

        IMigrationObject ConvertToObject(ObjectId objectId, IValueType valueType);
    }
}
