using UnityEngine;



/// <summary>
/// Empty component.
/// </summary>
public class TowerBase : MonoBehaviour

{

	// Use this for initialization

	private void Start()
	{
	}

	// Update is called once per frame

	private void Update()
	{
	}
}
