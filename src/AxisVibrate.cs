using UnityEngine;

public class AxisVibrate : MonoBehaviour
{
    Vector3 baseEuler;
    public float InitialPhrase;
    public float MaxStrength;
    public float Speed;
    public Vector3 Axis;

	// Use this for initialization
	void Start ()
	{
	    baseEuler = this.transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // Sine wobble around the start rotation; InitialPhrase offsets the phase so several
	    // objects can move out of step.
	    float x = Mathf.Sin(InitialPhrase + Time.time*Speed) * MaxStrength;
	    this.transform.localEulerAngles = baseEuler + Axis*x;
	}
}
