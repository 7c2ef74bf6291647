/*
 * Format strings for migration log output: messages for single changes to objects and properties,
 * error texts for failed operations, and texts for the manager's summary and log file.
 */
using System;
using System.Linq;

namespace Jaldanex.Guide.Studio.Migration
{
	/// <summary>
	/// The numbered placeholders follow string.Format syntax. string.Format throws FormatException
	/// if it gets fewer arguments than the highest index needs.
	/// </summary>
	internal static class MigrationLoggerMessages
	{
		#region Migration Logger Messages

		/// <summary>
		/// Object messages share the prefix '{0}' ({1}). For example, formatting
		/// LOG_OBJECT_ADD_PROPERTY with "A", "B" and "c" gives 'A' (B) - Added property c.
		/// </summary>
		public const string LOG_OBJECT_REMOVE_PROPERTY                     = "'{0}' ({1}) - Removed property {2}";
		public const string LOG_OBJECT_ADD_PROPERTY                        = "'{0}' ({1}) - Added property {2}";
		public const string LOG_OBJECT_INSERT_PROPERTY                     = "'{0}' ({1}) - Inserted property {2}";
		public const string LOG_OBJECT_CHANGE_VALUE_TYPE                   = "'{0}' ({1}) - Changed value type to ({2})";
		/// <summary>
		/// These two take five arguments each: the prefix pair, the value after #, then the from
		/// and to values.
		/// </summary>
		public const string LOG_PROPERTY_NAME_CHANGED                      = "'{0}' ({1}) - Changed name of property #{2} from {3} to {4}";
		public const string LOG_PROPERTY_CHANGE_VALUE_TYPE                 = "'{0}' ({1}) - Changed value type of property #{2} from {3} to {4}";
		public const string LOG_CONVERT_PROPERTY_TO_OBJECT_WITH_NULL_OBJECT = "Converted to property '{0}' ({1}) )";
		public const string LOG_CONVERT_PROPERTY_TO_OBJECT                 = "'{0}' ({1}) - Converted to property #{2} ({3})";
		public const string LOG_PROPERTY_SET_VALUE                         = "'{0}' ({1}) - Set value of property #{2}";

		/// <summary>
		/// Error texts take one to three arguments, and LOG_ERROR_UNABLE_TO_CHANGE_TYPE_OF_OBJECT
		/// needs all three.
		/// </summary>
		public const string LOG_ERROR_UNABLE_TO_FIND_PROPERTY                = "Unable to find property '{0}'.";
		public const string LOG_ERROR_UNABLE_TO_REMOVE_PROPERTY              = "Unable to remove property '{0}' of object '{1}'.";
		public const string LOG_ERROR_UNABLE_TO_ADD_PROPERTY                 = "Unable to add property '{0}' to object '{1}'";
		public const string LOG_ERROR_UNABLE_TO_INSERT_PROPERTY              = "Unable to insert property '{0}' to object '{1}'";
		public const string LOG_ERROR_UNABLE_TO_CHANGE_TYPE_OF_OBJECT        = "Unable to change type '{0}' of object '{1}' to new type '{2}'.";
		public const string LOG_ERROR_OBJECT_WITH_ID_HAS_NO_PROPERTY         = "Object with id '{0}' has no property with id '{1}'.";
		public const string LOG_ERROR_UNABLE_TO_RENAME_VALUE_TYPE            = "Unable to rename value type of property '{0}' ({1}) ";
		public const string LOG_ERROR_UNABLE_TO_CONVERT_PROPERTY_TO_OBJECT   = "Property with id '{0}' could not be converted to object.";
		/// <summary>
		/// The three trigger errors have no placeholders and end in a colon, so any detail has to
		/// follow the text.
		/// </summary>
		public const string LOG_ERROR_UNABLE_TO_MIGRATE_DATAPOOL_TRIGGER     = "Unable to migrate datapool trigger:";
		public const string LOG_ERROR_UNABLE_TO_MIGRATE_EVENT_TRIGGER        = "Unable to migrate event trigger:";
		public const string LOG_ERROR_UNABLE_TO_MIGRATE_PROPERTY_TRIGGER     = "Unable to migrate property trigger:";


		#endregion

		#region Migration Manager Messages

		/// <summary>
		/// Takes the project name and two version strings. The two operation counts below take one
		/// number each.
		/// </summary>
		public const string LOG_HEADER                              = "Project '{0}' was migrated from version '{1}' to version '{2}'";
		public const string LOG_SUMMARY                             = "Summary:";
		public const string LOG_FAILED_MIGRATION_OPERATIONS         = "Failed migration operations: {0}.";
		public const string LOG_SUCCESSFUL_MIGRATION_OPERATIONS     = "Successful migration operations: {0}.";
		public const string LOG_SUMMARY_FAILED                      = "Project could not be migrated.";
		public const string LOG_SUMMARY_SUCCESSFUL                  = "Project was successfully migrated.";
		public const string LOG_SUCCESSFUL_MIGRATION_OPERATION_MESSAGES = "Successful Migration Operation Messages";
		public const string LOG_FAILED_MIGRATION_OPERATION_MESSAGES     = "Failed Migration Operation Messages";

		/// <summary>
		/// Formatting FILE_NAME with "Demo" gives Demo_Migration_Logger.txt.
		/// </summary>
		public const string FILE_NAME                       = "{0}_Migration_Logger.txt";
		public const string LOG_MANAGER_MESSAGE             = "Writing migration log file: {0}";
		/// <summary>
		/// Both manager texts take one argument, the log file.
		/// </summary>
		public const string LOG_MANAGER_ERROR_MESSAGE       = "Unable to save log file {0}.";

		#endregion
	}
}
