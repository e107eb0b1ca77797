/*
 * Holds an integer ID on a component, starting at -1.
 */
using UnityEngine;

public class APEComponent : MonoBehaviour {
	public int	ID	= -1;
}
