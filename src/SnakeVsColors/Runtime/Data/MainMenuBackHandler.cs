/*
 * Serializable holder of a list of visible panels. AddPanel throws on a duplicate before adding,
 * and Process returns early unless Escape was pressed this frame.
 */
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SnakeVsColors.Runtime.Data
{
	[Serializable]
	public class MainMenuBackHandler
	{
		public List<GameObject> Visible;

		public void AddPanel(GameObject panel)
		{
			ValidateAddRequest(panel);
			Visible.Add(panel);
		}

		public void Process()
		{
			if (Input.GetKeyDown(KeyCode.Escape) == false)
			{
				return;
			}

		}

		/// <summary>
		/// Throws ArgumentException naming the panel if it is already in Visible; otherwise it
		/// returns without changing anything.
		/// </summary>
		private void ValidateAddRequest(GameObject panel)
		{
			if (Visible.Contains(panel) == false)
			{
				return;
			}

			var message = string.Format("{0}::requested panel is already registered as visible", panel.name);
			throw new ArgumentException(message);
		}
	}
}
