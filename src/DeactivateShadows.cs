/*
 * Turns off shadow casting for every renderer on this object and its children. Renderers not
 * tagged GetShadow or GetShadowColor also stop receiving shadows.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DeactivateShadows : MonoBehaviour
{
	private object children;

	public virtual void Start()
	{
		children = GetComponentsInChildren(typeof(Renderer));
		object child;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(children);
		while (enumerator.MoveNext())
		{
			child = enumerator.Current;
			// The two tags keep shadow receiving on but still lose casting.
			if (!RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(child, "tag"), "GetShadow") && !RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(child, "tag"), "GetShadowColor"))
			{
				RuntimeServices.SetProperty(RuntimeServices.GetProperty(child, "renderer"), "receiveShadows", false);
				RuntimeServices.SetProperty(RuntimeServices.GetProperty(child, "renderer"), "castShadows", false);
			}
			else
			{
				RuntimeServices.SetProperty(RuntimeServices.GetProperty(child, "renderer"), "castShadows", false);
			}
		}
	}

	public virtual void Main()
	{
	}
}
