using UnityEngine;

/// <summary>
/// Camera waypoint stored with a note: position and the y and x rotations, all as strings.
/// </summary>
public class WarpData {

	public string x {get; set;}
	public string y {get; set;}
	public string z {get; set;}
	public string ry {get; set;}
	public string rx {get; set;}
}
