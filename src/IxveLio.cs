using UnityEngine;

// Library of extension methods and functions
public static class IxveLio {

	// Converts an RGB hexidecimal value to a color object
	public static Color32 ColorFromHex( int hex ) {
		byte r = (byte)((hex >> 16) & 0xFF);  // Extract the RR byte
		byte g = (byte)((hex >> 8) & 0xFF);   // Extract the GG byte
		byte b = (byte)((hex) & 0xFF);        // Extract the BB byte
		
		// Alpha is always opaque. Bits above the low 24 are ignored, e.g. 0x3366CC gives (51, 102,
		// 204, 255).
		return new Color32( r,g,b,255 );
	}

	/// <summary>
	/// Searches every loaded object of the type, inactive ones and assets included. Returns the
	/// first with the exact name, or null.
	/// </summary>
	public static Object Find (string name, System.Type type){
				var objects = Resources.FindObjectsOfTypeAll(type);
				
				foreach (var obj in objects) {
						if (obj.name == name) {
								return obj;
						}
				}
		
				return null;
	}

	// Checks if the gameobject has a component of type T
	public static bool HasComponent<T>(this GameObject go) where T: Component {
			return go.GetComponent<T>() != null;
	}

	// Gets the (world) screen height from the top of given camera's POV
	public static float GetCameraTopYCoord (Camera camera){
			return camera.ScreenToWorldPoint( new Vector3 (0, Screen.height, 0)).y;
	}

	// Gets the (world) screen width from the right of given camera's POV
	public static float GetCameraRightXCoord ( Camera camera ){
			return camera.ScreenToWorldPoint( new Vector3 (Screen.width, 0, 0)).x;
	}
	
	// Gets the (world) screen width from the left of given camera's POV
	public static float GetCameraLeftXCoord (Camera camera){
			return camera.ScreenToWorldPoint( Vector3.zero ).x;
	}
	
	// Gets the (world) screen height from the bottom of given camera's POV
	public static float GetCameraBottomYCoord (Camera camera){
			return camera.ScreenToWorldPoint( Vector3.zero ).y;
	}
	
	/// <summary>
	/// Sets the root and its direct children only. Deeper descendants keep their own active flag.
	/// </summary>
	public static void SetActiveRecursively( GameObject rootObject, bool active ) {
			rootObject.SetActive (active);
		
			foreach (Transform childObject in rootObject.transform) {
					childObject.gameObject.SetActive(active);
			}
	}
}
