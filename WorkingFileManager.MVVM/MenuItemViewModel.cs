/*
 * Menu entry bound to a command and its parameter, with nested child entries.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace WorkingFileManager.MVVM
{
	public class MenuItemViewModel
	{
		public string Header { get; set; }

		public ICommand Command { get; set; }

		public object CommandParameter { get; set; }

		/// <summary>
		/// Set only by the constructor to an empty list; callers add children to it.
		/// </summary>
		public IList<MenuItemViewModel> MenuItems { get; private set; }

		public MenuItemViewModel()
		{
			MenuItems = new List<MenuItemViewModel>();
		}
	}
}
