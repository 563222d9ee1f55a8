/*
 * When a layer-11 collider touches it, plays a sound, spawns a pooled particle effect and despawns
 * its parent. isDestroyed blocks repeat hits until OnSpawned clears it on reuse from the pool.
 */
using UnityEngine;

public class SpotController : MonoBehaviour {

	public bool isDestroyed = false;

	void OnSpawned(){
		isDestroyed = false;
	}

	void OnTriggerEnter2D( Collider2D other ){
		if( isDestroyed ){
			return;
		}

		if( other.gameObject.layer == 11 ){
			isDestroyed = true;
			GameManager.instance.soundManager.PlayCollectEnemyFX();
			PathologicalGames.PoolManager.Pools["Particles"].Spawn( GameManager.instance.playController.spotEffectPrefab, this.transform.position, Quaternion.identity );
			PathologicalGames.PoolManager.Pools["Polys"].Despawn( this.transform.parent );
		}
	}

}
