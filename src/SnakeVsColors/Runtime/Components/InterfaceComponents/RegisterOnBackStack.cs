/*
 * Unity component that registers its GameObject with BackRequestStack on enable, but only when
 * that stack exists. It raises OnClose both from Close and whenever the component is disabled, so
 * listeners also run when the object is hidden without Close.
 */
using UnityEngine;
using UnityEngine.Events;
using SnakeVsColors.Runtime.Components.SystemComponents;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
	public class RegisterOnBackStack : MonoBehaviour
	{
		public UnityEvent OnClose;

		public void Close()
		{
			OnClose.Invoke();
		}

		public void OnEnable()
		{
			if (BackRequestStack.Exists == true)
			{
				BackRequestStack.Instance.Register(this.gameObject);
			}
		}

		public void OnDisable()
		{
			OnClose.Invoke();
		}
	}
}
