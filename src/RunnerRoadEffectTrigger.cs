/*
 * When a collider whose transform has one fixed name enters the trigger, plays all listed particle
 * effects, children included.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunnerRoadEffectTrigger : MonoBehaviour
{
	[SerializeField] private List<ParticleSystem> particleSystemEffects;

	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.name != "FirerG (3)") return;

		particleSystemEffects.ForEach(ps => { ps.Play(true); });
	}
}
