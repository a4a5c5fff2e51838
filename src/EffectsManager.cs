/*
 * After each scene load, and only in the scene named "Endless", creates object pools for the four
 * effect prefabs with one instance each and for the audio entity prefab with five.
 */
using UnityEngine;

public class EffectsManager : Manager<EffectsManager> {

	public GameObject WaterSplashEffect;
	public GameObject CrashEffect;
	public GameObject SparkleEffect;
	public GameObject PoisonEffect;
	
	public GameObject AudioEntityEffect;

	void OnLevelWasLoaded(int level){
			if (Application.loadedLevelName == "Endless" ) {
					ObjectPoolExtensions.CreatePool( WaterSplashEffect, 1 );
					ObjectPoolExtensions.CreatePool( CrashEffect, 1 );
					ObjectPoolExtensions.CreatePool( SparkleEffect, 1);
					ObjectPoolExtensions.CreatePool( PoisonEffect, 1 );
					ObjectPoolExtensions.CreatePool( AudioEntityEffect, 5);
			}
	}
}
