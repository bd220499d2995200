using System;

namespace FullInspector.Rotorz.ReorderableList {
	/// <summary>
	/// Defines behaviour of a <see cref="ReorderableListControl"/>.
	/// </summary>
	[Flags]
	public enum ReorderableListFlags {
		/// <summary>
		/// Disables reordering of items.
		/// </summary>
		DisableReordering = 0x01,
		/// <summary>
		/// Hides item addition controls/buttons.
		/// </summary>
		HideAddButton = 0x02,
		/// <summary>
		/// Hides item removal controls/buttons.
		/// </summary>
		HideRemoveButtons = 0x04,
		/// <summary>
		/// Disables context menu on right-click.
		/// </summary>
		DisableContextMenu = 0x08,
		/// <summary>
		/// Hides item duplication functionality.
		/// </summary>
		DisableDuplicateCommand = 0x10,
		/// <summary>
		/// Disables auto-focus when items are added.
		/// </summary>
		DisableAutoFocus = 0x20,
		/// <summary>
		/// Shows indices of list items.
		/// </summary>
		ShowIndices = 0x40,
		/// <summary>
		/// Disables clipping when there are large numbers of items to display.
		/// </summary>
		DisableClipping = 0x80
	}
}
