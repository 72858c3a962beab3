/*
 * Records one requirement kind and whether it is met; it starts unmet.
 */
using UnityEngine;

public class Requirement {
	
	public enum RequirementType {
		watering,
		grow_time,
		has_neighbor
	}
	
	public RequirementType reqId;
	public bool completed;
	
	
	
	public Requirement(RequirementType id) {
		reqId = id;
		completed = false;
	}
	
	
	public void SetComplete() {
		completed = true;
	}
}
