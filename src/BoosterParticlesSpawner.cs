/*
 * Flies a burst of pooled effect objects out from a given point and then into this object's
 * position, emitting particles as each one lands. SpawnParticles starts a coroutine that creates
 * the instances, tweens each to a random spot around the point and staggers them by short random
 * waits. When each tween ends, iTween calls MoveToBank by name on this object, and the second
 * tween's completion calls DestroyOnArrival with the same instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Items;

public class BoosterParticlesSpawner : MonoBehaviour
{
	
	public BoosterType BoosterType;
	public float coinDestroyTime = 0.5f;
	public float spawnDelay = 0.1f;
	
	public Transform prefab;
	public Vector3 positionDispersion;
	public Vector3 localScale = Vector3.one;
	public float entryDuration = 0.5f;
	public float moveToBankDelay = 0.3f;
	public float moveToBankDuration = 1f;
	/// <summary>
	/// Number of instances one SpawnParticles call creates; zero or less creates none.
	/// </summary>
	public int ParticleQuantity = 50;
	public iTween.EaseType entryEase = iTween.EaseType.easeOutBounce;
	public iTween.EaseType toBankEase = iTween.EaseType.easeInSine;
	public ParticleSystem pSystem;
	
	public int ParticleSpawnPerStar = 1;
	
	public void SpawnParticles(Vector3 arg)
	{
		StartCoroutine(keepOnSpawning(arg));
	}

	private IEnumerator keepOnSpawning(Vector3 middlePosition)
	{
		for(int i = 0; i < ParticleQuantity; i++)
		{
			var instance = FXPoolController.CreateFxEffect(prefab,transform,middlePosition, Quaternion.identity,this.GetInstanceID());
			instance.localScale = this.localScale;
			
			var dispersion = new Vector3(
				UnityEngine.Random.Range(-positionDispersion.x, positionDispersion.x),
				UnityEngine.Random.Range(-positionDispersion.y, positionDispersion.y),
				UnityEngine.Random.Range(-positionDispersion.z, positionDispersion.z)
				);
			
			var ht = new Hashtable();
			ht.Add("position", middlePosition + dispersion);
			ht.Add("time", entryDuration);
			ht.Add("oncomplete", "MoveToBank");
			ht.Add("oncompleteparams", instance.gameObject);
			ht.Add("oncompletetarget", this.gameObject);
			
			ht.Add("easetype", entryEase);
			iTween.MoveTo(instance.gameObject, ht);
			
			// Float overload of Random.Range, so each gap is 0 to 0.0125 seconds; 50 instances
			// take at most about 0.63 seconds of waits.
			var waitTime = UnityEngine.Random.Range(0, 1f / 80);
			yield return new WaitForSeconds(waitTime);
		}
		yield return new WaitForSeconds(0.01f);
	}
	
	
	
	public void MoveToBank(GameObject coin)
	{
		var ht = new Hashtable();
		ht.Add("position", this.transform.position);
		ht.Add("time", moveToBankDuration);
		ht.Add("delay", moveToBankDelay);
		ht.Add("oncomplete", "DestroyOnArrival");
		ht.Add("oncompleteparams", coin);
		ht.Add("oncompletetarget", this.gameObject);
		
		ht.Add("easetype", toBankEase);
		iTween.MoveTo(coin, ht);
	}
	
	public void DestroyOnArrival (GameObject toDestroy)
	{
		if (pSystem != null) {
			// Emits ParticleSpawnPerStar particles per landed instance; without a particle system
			// the instance is only destroyed.
			pSystem.Emit(ParticleSpawnPerStar);
		}
		
		Destroy(toDestroy);
	}
		
}
