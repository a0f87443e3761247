/*
 * Plays a coin-flight effect when the bound integer property changes to a positive value. Awake
 * runs Init, which hooks SpawnCoin to the binding. The coroutine creates pooled coins at the
 * parent Canvas position and bounces each to a random offset. On completion, iTween calls
 * MoveToBank by name to send each coin to this transform, where DestroyOnArrival removes it.
 */
using Foundation;
using Foundation.Databinding;
using System.Collections;
using UnityEngine;

public class CoinAddBinder : BindingBase {
	
	public Transform prefab;
	public Vector3 positionDispersion;
	private bool spawn = false;
	public float coinDestroyTime = 0.5f;
	public float spawnDelay = 0.1f;
	public Vector3 localScale = Vector3.one;
	public float entryDuration = 0.5f;
	public float moveToBankDelay = 0.3f;
	public float moveToBankDuration = 1f;
	public iTween.EaseType entryEase = iTween.EaseType.easeOutBounce;
	public iTween.EaseType toBankEase = iTween.EaseType.easeInSine;

	/// <summary>
	/// Binds to an int property named Value; its Action is set only in Init, so no coins spawn
	/// until Init has run.
	/// </summary>
	[HideInInspector]
	public BindingInfo CoinAddBindingInfo = new BindingInfo
	{
		BindingName = "Value",
		Filters = BindingFilter.Properties,
		FilterTypes = new[] { typeof(int) }
	};

	public override void Init()
	{
		CoinAddBindingInfo.Action = SpawnCoin;
	}

	private void SpawnCoin(object arg)
	{
		// Zero or negative values start nothing; the cast relies on the int filter of the binding.
		if ((int)arg > 0) {
			StartCoroutine(keepOnSpawning((int)arg));
		}
	}
	
	/// <summary>
	/// The clamp below means an amount of 5 still spawns 30 coins and 250 spawns 100.
	/// </summary>
	private IEnumerator keepOnSpawning(int amount)
	{
		//Clamps the amount of coins to spawn
		amount = Mathf.Clamp(amount, 30, 100);

		var middlePosition = GetComponentInParent<Canvas>().transform.position;
		
		for(int i = 0; i < amount; i++)
		{
			var instance = FXPoolController.CreateFxEffect(prefab,transform,middlePosition, Quaternion.identity,this.GetInstanceID());
			instance.localScale = this.localScale;
			
			var dispersion = new Vector3(
				Random.Range(-positionDispersion.x, positionDispersion.x),
				Random.Range(-positionDispersion.y, positionDispersion.y),
				Random.Range(-positionDispersion.z, positionDispersion.z)
				);
			
			var ht = new Hashtable();
			ht.Add("position", middlePosition + dispersion);
			ht.Add("time", entryDuration);
			ht.Add("oncomplete", "MoveToBank");
			ht.Add("oncompleteparams", instance.gameObject);
			ht.Add("oncompletetarget", this.gameObject);
			
			ht.Add("easetype", entryEase);
			iTween.MoveTo(instance.gameObject, ht);
			
			// Each gap is a random 0 to 0.0125 seconds, so even 100 coins spawn within about 1.25
			// seconds of waits.
			var waitTime = Random.Range(0, 1f / 80);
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
		Destroy(toDestroy);
	}

	protected void Awake()
	{
		Init();
	}
}
