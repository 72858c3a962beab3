/*
 * Times one plant instance: after `time` seconds it reports to the parent's Plant component, then
 * destroys itself and the influence object it owns.
 */
using UnityEngine;
using System.Collections;

public class PlantTimer : MonoBehaviour
{
	public float time;
	public PlantDefinition plant;
	public int instanceId;

	private GameObject influence;
	private bool active = true;

	public bool Active
	{
		get { return active; }
		set
		{
			active = value;
			if (active)
			{
				StartCoroutine("Countdown");
			}
			else
			{
				StopCoroutine("Countdown");
			}
		}
	}

	public GameObject Influence
	{
		get { return influence; }
		set
		{
			// Assigning a new influence destroys the previous one, so the timer holds at most one.
			if (influence != null)
			{
				Destroy(influence);
			}
			influence = value;
		}
	}

	public void Initialize(float t, int i, PlantDefinition p, GameObject inf = null, bool active = true)
	{
		time = t;
		plant = p;
		instanceId = i;
		Influence = inf;
		// Set last, so the countdown starts with the time just assigned.
		Active = active;
	}

	IEnumerator Countdown()
	{
		yield return new WaitForSeconds(time);
		// Needs a parent carrying a Plant component.
		transform.parent.GetComponent<Plant>().CountdownComplete(plant, instanceId);
		if (Influence != null)
		{
			Destroy(Influence);
		}
		Destroy(gameObject);
	}

	public void OnDestroy()
	{
		if (Influence != null)
		{
			Destroy(Influence);
		}
	}
}
