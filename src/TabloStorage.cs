/*
 * Shares the scoreboard text meshes through a static instance; at Start it shows 0 as the total
 * and blanks every frame cell.
 */
using UnityEngine;

public class TabloStorage : MonoBehaviour 
{
	public TextMesh textChemp;

	public TextMesh[] sums;
	public TextMesh[] c1;
	public TextMesh[] c2;

	public static TabloStorage instance;

	void Start () 
	{
		instance = this;

		textChemp.text = "0";

		foreach(TextMesh go in sums)
		{
			go.text = string.Empty;
		}

		foreach(TextMesh go in c1)
		{
			go.text = string.Empty;
		}

		foreach(TextMesh go in c2)
		{
			go.text = string.Empty;
		}
 	}
	
}
