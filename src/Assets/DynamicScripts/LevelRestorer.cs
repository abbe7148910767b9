using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LevelRestorer : MonoBehaviour {
	/*
		Restores deactivated 'Deactivatable' items, 
		as well as re-activating actiavted 'Activatable' items
		(all of which have no direct involvement in Story, Boss or Tutorial levels)
			
		Enemies are also reset by call
	*/
	static Enemy[] mEnemies;
	static PhysicBoes[] mBoes;
	
	static List<Deactivatable> mDeacts = new List<Deactivatable>();
	static List<Activater> mActivated = new List<Activater>();
	static List<Enemy> mEnemiesList = new List<Enemy>();
	static List<PhysicBoes> mBoesList = new List<PhysicBoes>();
	
	public static Enemy[] Enemies {
		get{
			if(mEnemies == null)
				mEnemies = mEnemiesList.ToArray();
			return mEnemies;
		}
	}
	static PhysicBoes[] Boes {
		get{
			if(mBoes == null)
				mBoes = mBoesList.ToArray();
			return mBoes;
		}
	}
	
	//Projectiles should be cleared when player dies:
	static int mClearProjectiles = 0;
	public static bool ClearProjectiles{
		get{
			return mClearProjectiles > 0;
		}
	}
	//Due to Garbage collection:
	static int mRestoreCounter = 6;//Count of methods to perform in work load
	
	public static void PrepareForNew(){
		mRestoreCounter = 500;
		mClearProjectiles = 0;
		mDeacts.Clear();
		mActivated.Clear();
		mEnemiesList.Clear();
		mEnemies = null;
		mBoesList.Clear();
		mBoes = null;
		EnemyTracker.PrepareForNew();
	}
	
	void FixedUpdate(){
		if(mClearProjectiles > 0)
			mClearProjectiles--;
	}
	
	void Update(){
		if(mRestoreCounter > 6) return;
		if(!StateManager.GameOn){
			PrepareForNew();
			return;	
		}
		switch(mRestoreCounter){
		case 0:
			//Restore static states
			TurretProjectilePool.DeactivateAll();
			DarkZone.Reset();
			ShieldPlatform.Deactivate();
			break;
		case 1:
			//Re-activate all 'Activatables'
			for(int i = mActivated.Count-1; i >= 0; i--){
				mActivated[i].Restore();
			}
			mActivated.Clear();
			break;
		case 2:
			//Re-activate all 'Deactivatables'
			for(int i = mDeacts.Count-1; i >= 0; i--){
				mDeacts[i].SetState(true);
			}
			mDeacts.Clear();
			break;
		case 3:
			//Re-activate KOs:
			for(int i = Enemies.Length-1; i >= 0; i--){
				Enemies[i].Restore();	
			}
			break;
		case 4:
			//Re-place loot
			LootList.PlaceLoot();
			break;
		case 5:
			//Restore physic boes
			for(int i = 0; i < Boes.Length; i++){
				Boes[i].Reset();	
			}
			break;
		case 6:
            StateManager.RequestGarbageCollection();//Last order of business is to request a garbage collection.
			break;
		}
		mRestoreCounter += 1;
	}
	public static void Restore(){
		mClearProjectiles = 2;
		OrbitalCannon.Reset();
		//All these Restore events might be causing substansial lag spikes:
		mRestoreCounter = 0;
	}
	
	//Configuring items
	public static void RegisterDeactivition(Deactivatable deact){
		mDeacts.Add(deact);	
	}
	public static void RegisterActive(Activater activater){
		mActivated.Add(activater);	
	}
	public static void RegisterEnemy(Enemy enemy){
		mEnemiesList.Add(enemy);
	}
	public static void RegisterBoes(PhysicBoes boes){
		mBoesList.Add(boes);
	}
}
