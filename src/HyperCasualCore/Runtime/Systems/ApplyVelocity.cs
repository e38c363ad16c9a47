/*
 * Each frame, moves every Velocity's transform in world space by the average of its previous and
 * current velocity times the frame time, then saves the current velocity as previous for the next
 * frame.
 */
using System.Collections.Generic;
using HyperCasualCore.Flow;
using HyperCasualCore.Runtime.Components.TransformComponents;
using UnityEngine;

namespace HyperCasualCore.Runtime.Systems
{
	//-----------------------------------------------------------------------------
	public class ApplyVelocity:GameSystem
	{
		//-----------------------------------------------------------------------------
		public override void Perform ()
		{
			List<Velocity> velocities = GetComponents<Velocity> ();

			for (int i = 0; i < velocities.Count; i++) {
				
				Velocity velocity = velocities [i];
				
				Vector3 prev = velocity.Previous;
				Vector3 curr = velocity.Current;

				// Trapezoid step: with previous (0,0,0), current (2,0,0) and deltaTime 0.1, the
				// move is (0.1,0,0).
				Vector3 value = (prev + curr) * Time.deltaTime * 0.5f;

				// Saving this after reading both values is what lets the next frame average
				// against this frame's velocity.
				velocity.Previous = curr;

				velocity.transform.Translate (value, Space.World);
			}
		}
	}
}
