/*
 * Singleton ScriptableObject that maps each ColorStateType to a name and a material-backed colour.
 * Initialize loads the Data/Color-Map asset through LoadResource and works on a clone, so runtime
 * changes don't touch the asset. Each lookup takes the first state whose Type matches.
 */
using HyperCasualCore.Logging;
using SnakeVsColors.Runtime.Enums;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SnakeVsColors.Runtime.Data
{
	public class ColorMap : ScriptableObject
	{
		public static ColorMap Instance
		{
			get; private set;
		}

		public List<ColorState> States;

		public ColorState GetState(ColorStateType type)
		{
			return States.FirstOrDefault(element => element.Type == type);
		}

		public string GetColorName(ColorStateType type)
		{
			// With no match, FirstOrDefault yields a default ColorState, so Name is null here, and
			// GetColor throws because Material is null.
			return States.FirstOrDefault(element => element.Type == type).Name;
		}

		public Color GetColor(ColorStateType type)
		{
			return States.FirstOrDefault(element => element.Type == type).Color;
		}

		public static void Initialize()
		{
			Log.Message("Color Map::Initializing");
			Instance = Instantiate(LoadResource.Perform<ColorMap>("Data/Color-Map"));
		}
	}

	[System.Serializable]
	public struct ColorState
	{
		public string Name;
		public ColorStateType Type;
		public Material Material;

		public Color Color
		{
			get
			{
				// Read from the material on each call, so changing the material's colour changes
				// the result.
				return Material.color;
			}
		}
	}
}
