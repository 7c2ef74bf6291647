/*
 * Decides from the triggering input whether a data grid cell starts editing, by mapping Mode to a
 * predicate. Default never starts an edit, Mouse starts one only on mouse-button events, Keyboard
 * only on key events, and Any always; a Mode without an entry falls back to the base rule.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Controls
{
	public class DataGridEditorCellActivationBehavior : DataGridEditorCellBehavior
	{
		public enum ActivationMode
		{
			Default,
			Mouse,
			Keyboard,
			Any
		}

		private static readonly IDictionary<ActivationMode, Func<RoutedEventArgs, bool>> ActivationModeHandlers = new Dictionary<ActivationMode, Func<RoutedEventArgs, bool>>
		{
			{ ActivationMode.Default, (args) => false },
			{ ActivationMode.Mouse, (args) => args is MouseButtonEventArgs },
			{ ActivationMode.Keyboard, (args) => args is KeyEventArgs },
			{ ActivationMode.Any, (args) => true }
		};

		public ActivationMode Mode { get; set; }

		public override bool ShouldBeginEdit(RoutedEventArgs args) 
			=> ActivationModeHandlers.TryGetValue(Mode, out var activationModeHandler) ? activationModeHandler(args) : base.ShouldBeginEdit(args);
	}
}
