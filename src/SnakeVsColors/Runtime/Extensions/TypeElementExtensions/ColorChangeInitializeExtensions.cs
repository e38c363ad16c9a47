/*
 * Does the same for Blink arrays: each element's Initialize is called in order, the array is
 * returned for chaining, and a null array comes back as null.
 */
using SnakeVsColors.Runtime.Components.CollisionComponents;

namespace SnakeVsColors.Runtime.Extensions.TypeElementExtensions
{
	public static class ColorChangeInitializeExtensions
	{
		public static Blink[] InitializeAll(this Blink[] list)
		{
			if (list == null)
			{
				return null;
			}

			for (var i = 0; i < list.Length; i++)
			{
				list[i].Initialize();
			}

			return list;
		}
	}
}
