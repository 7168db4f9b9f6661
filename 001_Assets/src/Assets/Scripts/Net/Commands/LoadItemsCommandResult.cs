/*
 * Wraps one page of loaded items, keyed by their absolute position in the full list, together with
 * the total item count.
 */
namespace PokerKO.Net.Commands
{
	using System.Collections.Generic;

	public sealed class LoadItemsCommandResult<T>
	{
		#region Properties / fields
		public readonly int TotalItemsQuantity;
		public readonly Dictionary<int, T> ItemDictionary;
		#endregion

		#region Constructors
		public LoadItemsCommandResult(int totalItemsCount, List<T> items, int startIndex, int endIndex)
		{
			TotalItemsQuantity = totalItemsCount;
			ItemDictionary = FormItemDictionary(items, startIndex, endIndex);
		}
		#endregion

		#region Factory
		private static Dictionary<int, T> FormItemDictionary(List<T> items, int startIndex, int endIndex)
		{
			Dictionary<int, T> dic = new Dictionary<int, T>();
			// With start 20 and end 25, the loop runs i from 0 to 5. If items holds 4 entries,
			// keys 20 to 23 are added. Items past the sixth would be dropped.
			int localEndIndex = endIndex - startIndex;
			for(int i = 0; i <= localEndIndex; i++)
			{
				int index = startIndex + i;
				if(i < items.Count)
				{
					dic.Add(index, items[i]);
				}
			}
			return dic;
		}
		#endregion
	}
}
