/*
 * Base for paged load commands. OnStart reads args[0] as the start index and args[1] as the page
 * size. Subclasses then issue their request and call SetResult, which stores Result and finishes
 * the command successfully.
 */
namespace PokerKO.Net.Commands
{
	using System.Collections.Generic;
	using SyroLio.Core;

	public abstract class LoadItemsCommand<T> : StateCommand
	{
		#region Properties / fields
		protected int StartIndex { get; private set; }
		protected int PageSize { get; private set; }
		
		public LoadItemsCommandResult<T> Result { get; private set; }
		#endregion

		#region Constructors
		protected LoadItemsCommand()
		{
		}
		#endregion
		
		#region State handling
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			StartIndex = (int)args[0];
			PageSize = (int)args[1];
		}
		#endregion
		
		protected void SetResult(int totalItemsCount, List<T> items)
		{
			// The end index is inclusive, so start 0 with page size 10 can hold up to 11 items.
			Result = new LoadItemsCommandResult<T>(totalItemsCount, items, StartIndex, StartIndex + PageSize);
			FinishCommand(true);
		}
		
		protected virtual List<T> GetItems()
		{
			return null;
		}
	}
}
