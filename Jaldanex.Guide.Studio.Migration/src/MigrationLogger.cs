/*
 * Collects migration messages in memory during a run and writes them to a text file beside the
 * project when the run ends. StartLogging resets the message lists and records the project file
 * and both versions. The Log methods format entries into either a success list or an error list,
 * and IsMigratedWithSuccess stores the outcome. FinalizeLogging then writes a header, the errors,
 * the successes and a summary ending with that outcome. Calls must follow this order, because
 * FinalizeLogging derives the file name from the project path set by StartLogging.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;
using log4net;

namespace Jaldanex.Guide.Studio.Migration
{
    [Export(typeof(IMigrationLogger))]
    internal class MigrationLogger : IMigrationLogger
    {
        /// <summary>
        /// Written in place of an object id, type name or property text when that object or
        /// property is null.
        /// </summary>
        private const string UNRESOLVED_VALUE = "unresolved";
        /// <summary>
        /// Sets the width of each '=' separator line written under the file's header and headings.
        /// </summary>
        private const int NUMBER_EQUALS = 40;
        /// <summary>
        /// The log4net logger receives only notes about writing the file or failing to write it;
        /// migration messages go into the file.
        /// </summary>
        private static readonly ILog LOGGER = LogManager.GetLogger(typeof(MigrationLogger));

        /// <summary>
        /// Each list holds fully formatted lines in the order they were logged.
        /// </summary>
        private readonly IList<string> _successfulMigrationMessages;
        private readonly IList<string> _failedMigrationMessages;
        /// <summary>
        /// The project file and both versions are set by StartLogging and read by the header and
        /// the log file name.
        /// </summary>
        private string _oldVersion;
        private string _currentVersion;
        private string _projectFile;
        /// <summary>
        /// This flag starts false and is not reset by StartLogging; it keeps its last value until
        /// IsMigratedWithSuccess is called.
        /// </summary>
        private bool _isMigratedWithSuccess;
        private readonly IFileService _fileService;


        [ImportingConstructor]
        public MigrationLogger([Import] IFileService fileService)
        {
            _fileService = fileService;
            _successfulMigrationMessages = new List<string>();
            _failedMigrationMessages = new List<string>();
        }

        #region IMigrationLogger

        public void StartLogging(string projectFile, string oldVersion, string currentVersion)
        {
            // Clearing both lists keeps messages from an earlier run on the same instance out of
            // the new file.
            _successfulMigrationMessages.Clear();
            _failedMigrationMessages.Clear();
            _projectFile = projectFile;
            _oldVersion = oldVersion;
            _currentVersion = currentVersion;
        }

        public void LogErrorMessage(string format, params object[] args)
        {
            // Arguments are formatted at once, so later changes to the objects do not alter the
            // stored text.
            var message = string.Format(format, args);
            _failedMigrationMessages.Add(message);
        }

        public void LogErrorMessage(IMigrationObject triggerList, string message)
        {
            // Builds a prefix of the form "'<id>' - (<type>) - ". The whole text is then passed on
            // as a format string with no arguments, so a brace in the id, type name or message
            // makes string.Format throw FormatException.
            var objectMsg = string.Format("'{0}' - ({1}) - ", triggerList.Id, triggerList.TypeName);
            LogErrorMessage(objectMsg + message);
        }

        public void LogMessage(string format, params object[] args)
        {
            var message = string.Format(format, args);
            _successfulMigrationMessages.Add(message);
        }

        public void LogObjectRemoveProperty(IMigrationObject @object, IProperty property)
        {
            // The property is shown as produced by FormatProperty, for example "#3 Title :
            // String". A null property shows as "unresolved".
            LogMessage(
                "'{0}' ({1}) - Removed property {2}",
                @object.Id,
                @object.TypeName,
                FormatProperty(property));
        }

        public void LogObjectAddProperty(IMigrationObject @object, IProperty property)
        {
            LogMessage(
                "'{0}' ({1}) - Added property {2}",
                @object.Id,
                @object.TypeName,
                FormatProperty(property));
        }

        public void LogObjectInsertProperty(IMigrationObject @object, IProperty property)
        {
            LogMessage(
                "'{0}' ({1}) - Inserted property {2}",
                @object.Id,
                @object.TypeName,
                FormatProperty(property));
        }

        public void LogObjectChangeValueType(IMigrationObject @object, string oldValueType)
        {
            // The oldValueType argument fills the first parentheses and the object's current
            // TypeName the second, so the line reads "'id' (old) - Changed value type to (new)".
            LogMessage(
                "'{0}' ({1}) - Changed value type to ({2})",
                @object.Id,
                oldValueType,
                @object.TypeName);
        }

        public void LogPropertyNameChanged(IObject @object, IProperty property, string oldPropertyName)
        {
            // The old name is passed in, while the new name is the property's current Name.
            LogMessage(
                "'{0}' ({1}) - Changed name of property #{2} from {3} to {4}",
                @object.Id,
                @object.Type.Name,
                property.Id,
                oldPropertyName,
                property.Name);
        }

        public void LogPropertyChangeValueType(IObject @object, IProperty property, string oldPropertyValueType)
        {
            // A null object is accepted and logged as "unresolved". The property must not be null,
            // because its id and value type are read.
            var objectId = IsNullObject(@object) ? UNRESOLVED_VALUE : @object.Id.ToString();
            var objectType = IsNullObject(@object) ? UNRESOLVED_VALUE : @object.Type.Name;
            LogMessage(
                "'{0}' ({1}) - Changed value type of property #{2} from {3} to {4}",
                objectId,
                objectType,
                property.Id,
                oldPropertyValueType,
                property.Value.ValueType.Name);
        }

        private static bool IsNullObject(IObject @object)
        {
            return @object == null;
        }

        public void LogConvertPropertyToObject(IObject @object, IProperty property)
        {
            // With no object, a shorter message is logged that names only the property.
            if (IsNullObject(@object))
            {
                LogMessage(
                    "Converted to property '{0}' ({1}) )",
                    property.Id,
                    property.Name);
                return;
            }
            LogMessage(
                "'{0}' ({1}) - Converted to property #{2} ({3})",
                @object.Id,
                @object.Type.Name,
                property.Id,
                property.Name);
        }

        public void LogPropertySetValue(IMigrationObject obj, IProperty property)
        {
            // A null object logs nothing at all, not even an error.
            if (obj == null)
            {
                return;
            }
            LogMessage(
                "'{0}' ({1}) - Set value of property #{2}",
                obj.Id,
                obj.TypeName,
                property.Id);
        }

        public void LogErrorUnableToFindProperty(string name)
        {
            LogErrorMessage(
                "Unable to find property '{0}'.",
                name);
        }

        /// <summary>
        /// These error helpers only format a line and add it to the error list; the object and
        /// property passed in must be non-null because their ids are read.
        /// </summary>
        public void LogErrorUnableToRemoveProperty(IObject @object, IProperty property)
        {
            LogErrorMessage(
                "Unable to remove property '{0}' of object '{1}'.",
                property.Id,
                @object.Id);
        }

        public void LogErrorUnableToAddProperty(IObject @object, string propertyName)
        {
            LogErrorMessage(
                "Unable to add property '{0}' to object '{1}'",
                propertyName,
                @object.Id);
        }

        public void LogErrorUnableToInsertProperty(IObject @object, string propertyName)
        {
            LogErrorMessage(
                "Unable to insert property '{0}' to object '{1}'",
                propertyName,
                @object.Id);
        }

        public void LogErrorUnableToChangeTypeOfObject(IObject @object, string newType)
        {
            // The type shown as the old type is the object's type at the time of the call.
            LogErrorMessage("Unable to change type '{0}' of object '{1}' to new type '{2}'.",
                @object.Type.Name,
                @object.Id,
                newType);
        }

        public void LogErrorObjectWithIdHasNoProperty(IObject @object, IProperty property)
        {
            LogErrorMessage(
                "Object with id '{0}' has no property with id '{1}'.",
                @object.Id,
                property.Id);
        }

        public void LogErrorUnableToRenameValueType(IProperty property)
        {
            LogErrorMessage(
                "Unable to rename value type of property '{0}' ({1}) ",
                property.Id,
                property.Name);
        }

        public void LogErrorUnableToConvertPropertyToObject(IProperty property)
        {
            LogErrorMessage(
                "Property with id '{0}' could not be converted to object.",
                property.Id);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Error handling. Could not happen by choosing default file name!")]
        public void FinalizeLogging()
        {
            // Any failure while writing is noted at Info level and rethrown, so it reaches the
            // caller of Migrate.
            try
            {
                var logFilename = GetLogFileName();
                var message = string.Format("Writing migration log file: {0}", logFilename);
                LOGGER.Info(message);

                // The writer is disposed before the stream, which flushes the buffered text into
                // the file.
                using (var stream = _fileService.CreateNewFileStream(logFilename))
                using (var writer = new StreamWriter(stream))
                {
                    // Sections are written in this order: header, errors, successes, then the
                    // summary with the outcome.
                    WriteHeader(writer);
                    WriteErrorMessagesListLog(writer, _failedMigrationMessages);
                    WriteSuccessfulMessagesListLog(writer, _successfulMigrationMessages);
                    WriteSummary(_successfulMigrationMessages.Count, _failedMigrationMessages.Count, writer);
                }
            }
            catch (Exception)
            {
                // The file name is computed again here. If the first failure came from
                // GetLogFileName itself, this call throws again and that exception propagates
                // instead.
                var logFilename = GetLogFileName();
                var message = string.Format("Unable to save log file {0}.", logFilename);
                LOGGER.Info(message);
                throw;
            }
        }

        public void IsMigratedWithSuccess(bool successfullyMigrated)
        {
            // This value is read only when FinalizeLogging writes the final status line.
            _isMigratedWithSuccess = successfullyMigrated;
        }

        #endregion

        #region FormatMessage

        private string FormatProperty(IMigrationProperty property)
        {
            // A null property is written as "unresolved".
            if (property == null)
            {
                return UNRESOLVED_VALUE;
            }
            return FormatProperty(property.PropertyId, property.Name, property.ValueTypeName);
        }

        private string FormatProperty(IProperty property)
        {
            if (property == null)
            {
                return UNRESOLVED_VALUE;
            }
            // The value type name is read through property.Value, so a property whose Value is
            // null throws here.
            return FormatProperty(property.Id, property.Name, property.Value.ValueType.Name);
        }

        private string FormatProperty(int propertyId, string name, string valueTypeName)
        {
            // For example, id 3, name Title and type String give "#3 Title : String".
            return string.Format("#{0} {1} : {2}", propertyId, name, valueTypeName);
        }
        #endregion

        #region WriteMethods

        private void WriteHeader(StreamWriter writer)
        {
            // The versions appear in the short form passed to StartLogging.
            var projectWasMigratedMessage = string.Format("Project '{0}' was migrated from version '{1}' to version '{2}'", _projectFile, _oldVersion, _currentVersion);
            writer.WriteLine(projectWasMigratedMessage);
            WriteEquals(writer, NUMBER_EQUALS);
        }

        private void WriteSummary(int successfulMigrationMessages, int failedMigrationMessages, StreamWriter writer)
        {
            writer.WriteLine();
            writer.WriteLine("Summary:");

            WriteEquals(writer, NUMBER_EQUALS);

            // Each count is printed only when it is non-zero, so a run with no messages shows just
            // the heading and the status line.
            if (failedMigrationMessages > 0)
            {
                writer.WriteLine();
                writer.WriteLine("Failed migration operations: {0}.", failedMigrationMessages);
            }

            if (successfulMigrationMessages > 0)
            {
                writer.WriteLine();
                writer.WriteLine("Successful migration operations: {0}.", successfulMigrationMessages);
            }

            WriteMigrationStatus(writer);
        }

        private void WriteMigrationStatus(StreamWriter writer)
        {
            // The status line reflects the last value given to IsMigratedWithSuccess.
            if (_isMigratedWithSuccess)
            {
                writer.WriteLine();
                writer.WriteLine("Project was successfully migrated.");
                return;
            }

            writer.WriteLine();
            writer.WriteLine("Project could not be migrated.");
        }

        private void WriteEquals(StreamWriter writer, int numberOfEquals)
        {
            // Writes numberOfEquals '=' characters, then ends the line.
            for (var i = 0; i < numberOfEquals; i++)
            {
                writer.Write("=");
            }
            writer.WriteLine();
        }

        private void WriteFileListLog(StreamWriter writer, IEnumerable<string> failedMigrationList)
        {
            foreach (var migrationMessage in failedMigrationList)
            {
                writer.WriteLine(migrationMessage);
            }
        }

        private void WriteErrorMessagesListLog(StreamWriter writer, IEnumerable<string> failedMigrationList)
        {
            // The error section is left out entirely when there are no errors, whereas the success
            // section always writes its heading.
            if (failedMigrationList.Any())
            {
                writer.WriteLine();
                writer.WriteLine("Failed Migration Operation Messages");
                WriteEquals(writer, NUMBER_EQUALS);
                WriteFileListLog(writer, failedMigrationList);
            }
        }

        private void WriteSuccessfulMessagesListLog(StreamWriter writer, IEnumerable<string> successfulMigrationList)
        {
            writer.WriteLine();
            writer.WriteLine("Successful Migration Operation Messages");
            WriteEquals(writer, NUMBER_EQUALS);
            WriteFileListLog(writer, successfulMigrationList);
        }
        #endregion

        #region Files

        private string GetLogFileName()
        {
            // For example, "Projects/Tour.gpr" gives "Projects/Tour_Migration_Logger.txt". A bare
            // "Tour.gpr" has an empty directory, so the log file name is relative.
            var filenameWithoutExtension = Path.GetFileNameWithoutExtension(_projectFile);
            var projectDirectory = Path.GetDirectoryName(_projectFile);
            var fileName = string.Format("{0}_Migration_Logger.txt", filenameWithoutExtension);
            var migrationFileName = Path.Combine(projectDirectory, fileName);
            return migrationFileName;
        }

        #endregion
    }
}
