// Stand-in for the Ecng.Xaml package, which no registry here serves: only the member that
// BinDataLoader calls.
using System;
using System.Windows.Threading;

namespace Ecng.Xaml
{
	public static class DispatcherObjectExtensions
	{
		/// <summary>
		/// Runs the action at once on the object's own thread, else queues it on its Dispatcher.
		/// </summary>
		public static void GuiAsync(this DispatcherObject obj, Action action)
		{
			if (obj.CheckAccess())
				action();
			else
				obj.Dispatcher.BeginInvoke(action);
		}
	}
}
