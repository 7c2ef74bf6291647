/*
 * Adds a "background_color" property to compound states, dialog states and state machines, matched
 * by type-name suffix. The fixed color is packed into an int and inserted at position 9 of the
 * object's property list, using the "color" loading type built once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From66
{
    [Export(typeof(IMigrationStep))]
    public class AddStateBackgroundColorMigrationStep :IMigrationStep
    {
        private readonly LoadingType _intType;
        private readonly Color _stateBackgroundColor = Color.FromArgb(255, 108, 108, 108);
        private readonly IEnumerable<string> _validColorStates;

        public AddStateBackgroundColorMigrationStep()
        {
            _intType = new LoadingType(new DefaultTypeLoader("color"));
            _validColorStates = new List<string> {"compound_state", "dialog_state", "statemachine"};
        }

        public ApplicationVersion SourceVersion
        {
            get { return DefinedMigrationVersions.SourceVersion66; }
        }

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!_validColorStates.Any(migrationObj.TypeNameEndsWith))
            {
                return;
            }
            // Example: A=255 and R=G=B=108 pack to 0x6C6C6CFF, which is 1819045119; a red byte of
            // 128 or more would give a negative int.
            int backgroundColor = ConvertColorToRgba(_stateBackgroundColor);
            IntValue intValue = new IntValue(backgroundColor, _intType);
            migrationObj.InsertProperty(9,"background_color",intValue);
        }

        private static int ConvertColorToRgba(Color color)
        {
            // On a little-endian machine bytes[0] is the least significant byte, so the result is
            // R<<24 | G<<16 | B<<8 | A, an RGBA layout.
            byte[] bytes = new byte[4];
            bytes[3] = color.R;
            bytes[2] = color.G;
            bytes[1] = color.B;
            bytes[0] = color.A;
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}
