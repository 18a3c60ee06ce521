using UnityEngine;

public class levelSelection : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Only stores the level index; the scene load happens elsewhere.
	/// </summary>
	public void LeveL(int nbr)
	{
		LevelManager.SelectedLevel = nbr;
	}
}
