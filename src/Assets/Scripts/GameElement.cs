/*
 * Holds a grid row and column, both -1 until set.
 */
using UnityEngine;

public class GameElement : MonoBehaviour {

	public int row = -1;
	public int column = -1;
}
