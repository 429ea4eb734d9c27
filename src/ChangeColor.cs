/*
 * Sets this object's renderer material colour from a code: 1 cyan, 2 green, 3 red, and any other
 * value white.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour {

	public void ChangeColorTo(int to){
		Color colorr;
		switch (to) {
		case 1:
			colorr = Color.cyan;
			break;
		case 2:
			colorr = Color.green;
			break;
		case 3:
			colorr = Color.red;
			break;
		default:
			colorr = Color.white;
			break;
		}
		GetComponent<Renderer> ().material.color = colorr;
	}
}
