/*
 * Drives a minigame run from squolmesGames. StartGame records the owner and sets the static
 * instance. When enemy generation is on, it runs waves of 1, 2 and 3 pooled enemies, each starting
 * after the previous wave's count drops back to zero through EnemyDead, and finally activates the
 * big boss. Win, loss and replay choices go back to the owner by SendMessage.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AngryCubesGame : MonoBehaviour
{
	public int numOfEnemies;

	public bool generateEnemies;

	public GameObject playAgainScreen;

	public GameObject WinScreen;

	public GameObject bigAngry;

	public GameObject planet;

	public AudioClip[] sounds;

	private squolmesGames squolmes;

	[NonSerialized]
	public static AngryCubesGame instance;
	
	public AngryCubesGame()
	{
		generateEnemies = true;
	}

	public virtual void StartGame(squolmesGames s)
	{
		squolmes = s;
		// Other scripts such as angryArm reach this game only through instance, so it stays unset
		// until StartGame runs.
		instance = this;
		if (generateEnemies)
		{
			StartCoroutine_Auto(Game());
		}
	}

	public virtual System.Collections.IEnumerator Game()
	{
		yield return new WaitForSeconds(4);
		SpawnEnemy(1);
		while (numOfEnemies > 0)
		{
			yield return null;
		}
		SpawnEnemy(2);
		while (numOfEnemies > 0)
		{
			yield return null;
		}
		SpawnEnemy(3);
		while (numOfEnemies > 0)
		{
			yield return null;
		}
		bigAngry.SetActive(true);
	}

	public virtual void SpawnEnemy(int amt)
	{
		GameObject dude = null;
		for (int i = 0; i < amt; i++)
		{
			dude = SmartPool.Spawn("baddie");
			dude.SendMessage("EnterScreen");
			// Every spawn adds one and each EnemyDead subtracts one, so the waiting loops in Game
			// end when all of a wave's enemies are gone.
			numOfEnemies++;
		}
	}

	public virtual void EnemyDead()
	{
		numOfEnemies--;
	}

	public virtual System.Collections.IEnumerator gameWon()
	{
		instance.SendMessage("PlaySound", 1);
		WinScreen.SetActive(true);
		yield return new WaitForSeconds(3);
		squolmes.SendMessage("GameWon");
	}

	public virtual void PlayerDead()
	{
		playAgainScreen.SetActive(true);
	}

	public virtual void Update()
	{
		if (playAgainScreen.activeSelf)
		{
			if (Input.GetKeyDown(KeyCode.Space))
			{
				Debug.Log("PlayAgain");
				squolmes.SendMessage("ReloadGame");
			}
			if (Input.GetKeyDown(KeyCode.Q))
			{
				Debug.Log("Quit");
				squolmes.SendMessage("QuitGame");
			}
			if (Input.GetKeyDown(KeyCode.Tab))
			{
				Debug.Log("Quit");
				squolmes.SendMessage("QuitGame");
			}
		}
	}

	public virtual void PlaySound(int num)
	{
		audio.PlayOneShot(sounds[num], 1f);
	}

	public virtual void Main()
	{
	}
}
