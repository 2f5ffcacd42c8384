/*
 * Sets the player's and the enemy's hit chances from saved weapon research and difficulty. When no
 * saved resources exist, the inspector defaults are kept.
 */
using System;
using UnityEngine;

public class Chances : MonoBehaviour 
{
	public float playerHitChance = 0.5f; // Between 0 and 1
	public float enemyHitChance = 0.4f; // Between 0 and 1

	private Game_Resources gameResources;
	public PlayerChances player;
	public EnemyChances enemy;

	public static Chances Instance;

	void Awake() 
	{
	    if(Instance == null)
	        Instance = this;

		gameResources = Game_Resources.FindGameResources();

		if(gameResources != null)
		{
			// Weapon research sets the hit chance; level 1 maps to the minimum chance.
			float scienceLevel = gameResources.ScienceLevel[(int)Game_Resources.ScienceEnum.Weapon] - 1; // 1 is default lv

			// Level 11 gives 10 / 20 = 0.5, so with the defaults the chance is 0.75. Min caps the
			// fraction at 1 once the level passes MaxLevels.
			playerHitChance = Mathf.Lerp(player.MinHitChance, player.MaxHitChance, Mathf.Min( (scienceLevel) / player.MaxLevels, 1));
			playerHitChance = Mathf.Clamp01(playerHitChance);
			// Difficulty values 0 to 4 span the range, so 2 gives 0.6 with the defaults.
			// Mathf.Lerp clamps higher values to MaxHitChance.
			enemyHitChance = Mathf.Lerp(enemy.MinHitChance, enemy.MaxHitChance, (int)gameResources.difficult / 4f);

			Debug.Log("SET CHANCES: Player - " + playerHitChance + " Enemy - " + enemyHitChance);
			Debug.Log("scienceLevel: " + scienceLevel);
			Debug.Log("gameResources.difficult: " + gameResources.difficult);
		}
	}

	[System.Serializable]
	public class PlayerChances
	{
		public float MinHitChance = 0.5f;
		public float MaxHitChance = 1f;
		
		public float MaxLevels = 20f;
	}
	
	[System.Serializable]
	public class EnemyChances
	{
		public float MinHitChance = 0.4f;
		public float MaxHitChance = 0.8f;
	}
}
