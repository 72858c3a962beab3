/*
 * Declares a Plant subtype that adds no members of its own.
 */
using UnityEngine;

public class CouragePlant : Plant {
	
	
	
}
