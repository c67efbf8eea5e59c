using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DeactivateShadows : MonoBehaviour
{
	private object children;

	public DeactivateShadows()
	{
	}

	public virtual void Start()
	{
		children = GetComponentsInChildren(typeof(Renderer));
		object child;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(children);
		while (enumerator.MoveNext())
		{
			child = enumerator.Current;
			if (!RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(child, "tag"), "GetShadow") && !RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(child, "tag"), "GetShadowColor"))
			{
				bool receive = false;
				object receiveRenderer = RuntimeServices.GetProperty(child, "renderer");
				RuntimeServices.SetProperty(receiveRenderer, "receiveShadows", receive);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
				{
					new UnityRuntimeServices.MemberValueTypeChange(child, "renderer", receiveRenderer)
				});
				UnityRuntimeServices.Update(enumerator, child);
				bool cast = false;
				object castRenderer = RuntimeServices.GetProperty(child, "renderer");
				RuntimeServices.SetProperty(castRenderer, "castShadows", cast);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
				{
					new UnityRuntimeServices.MemberValueTypeChange(child, "renderer", castRenderer)
				});
				UnityRuntimeServices.Update(enumerator, child);
			}
			else
			{
				bool receiveOnly = false;
				object shadowRenderer = RuntimeServices.GetProperty(child, "renderer");
				RuntimeServices.SetProperty(shadowRenderer, "castShadows", receiveOnly);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
				{
					new UnityRuntimeServices.MemberValueTypeChange(child, "renderer", shadowRenderer)
				});
				UnityRuntimeServices.Update(enumerator, child);
			}
		}
	}

	public virtual void Main()
	{
	}
}
