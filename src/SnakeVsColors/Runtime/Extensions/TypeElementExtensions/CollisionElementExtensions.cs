/*
 * Generic extension that calls Initialize on each CollisionElement in an array, in order, and
 * returns the same array; a null array is returned as null.
 */
using SnakeVsColors.Runtime.Components.CollisionComponents;

namespace SnakeVsColors.Runtime.Extensions.TypeElementExtensions
{
	public static class CollisionElementExtensions
	{
		public static T[] InitializeAll<T>(this T[] list) where T : CollisionElement
		{
			if (list == null)
			{
				return null;
			}

			for (var i = 0; i < list.Length; i++)
			{
				// A null element in the array throws NullReferenceException.
				list[i].Initialize();
			}

			return list;
		}
	}
}
