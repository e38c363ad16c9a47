/*
 * Extension methods that size Segment objects from a child Transform named SegmentEndMark. The
 * marker's local Y becomes Segment.Size, the marker becomes EndMarker, and its SpriteRenderer is
 * hidden. The list overload sizes each element in place and returns the same list for chaining.
 */
using SnakeVsColors.Runtime.Components.LevelComponents;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SnakeVsColors.Runtime.Extensions.SegmentExtensions
{
	public static class SegmentSizeExtensions
	{
		public static List<Segment> CalculateSegmentSize(this List<Segment> list)
		{
			for (var i = 0; i < list.Count; i++)
			{
				CalculateSegmentSize(list[i]);
			}

			return list;
		}

		public static Segment CalculateSegmentSize(this Segment segment)
		{
			// The search covers the whole active hierarchy, including the segment's own Transform,
			// and the first SegmentEndMark found wins.
			var children = segment.GetComponentsInChildren<Transform>().ToList();

			for (var i = 0; i < children.Count; i++)
			{
				var element = children[i];
				if (element.name != "SegmentEndMark")
				{
					continue;
				}

				var component = element.GetComponent<SpriteRenderer>();
				// The marker must carry a SpriteRenderer, or this line throws.
				component.enabled = false;

				// localPosition is relative to the marker's parent, so Size equals the offset from
				// the segment's origin only when the marker is a direct child.
				segment.Size = element.localPosition.y;
				segment.EndMarker = element.gameObject;

				return segment;
			}

			var message = string.Format("{0} is missing an end marker!", segment.name);
			// A segment without any SegmentEndMark child is reported with its name.
			throw new System.NullReferenceException(message);
		}
	}
}
