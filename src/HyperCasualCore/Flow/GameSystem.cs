/*
 * Base for systems run through Perform; GetComponents collects all active scene components of a
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HyperCasualCore.Flow
{
    public abstract class GameSystem
    {
        public abstract void Perform();

        protected List<T> GetComponents<T>() where T : Component
        {
            return Object.FindObjectsOfType<T>().ToList();
        }
    }
}
