/*
 * Groups several ICommand instances behind one command: CanExecute is true only when every command
 * in Commands accepts the parameter, so an empty list yields true, and Execute runs each command
 * in list order with that same parameter.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using Xamarin.Forms;

namespace App.Platform.Commands
{
	public class CompositeCommand : ICommand
	{
		public event EventHandler CanExecuteChanged = (sender,eventArgs) => {};
		public List<ICommand> Commands = new List<ICommand>();

		public CompositeCommand ()
		{
			this.CanExecuteChanged(this, new EventArgs ());
		}

		public CompositeCommand(params ICommand[] commands)
		{
			this.Commands.AddRange (commands);
			this.CanExecuteChanged(this, new EventArgs ());
		}

		public bool CanExecute(object parameter)
		{
			return this.Commands.TrueForAll(command => command.CanExecute(parameter));
		}
		public void Execute (object parameter)
		{
			foreach (var command in this.Commands) {
				command.Execute (parameter);
			}
		}
	}
}
