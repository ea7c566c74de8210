/*
 * Picks this platform's sprite from tex by level, wrapping with the remainder when level exceeds
 * the array.
 */
using UnityEngine;

public class platform : MonoBehaviour 
{
	public Sprite[] tex;
	[HideInInspector]
	public int level;

	void Start () 
	{
		GetComponent<SpriteRenderer> ().sprite = tex[level%tex.Length];
	}
	
	void Update () 
	{
		
	}
}
