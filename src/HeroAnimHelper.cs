/*
 * Relays animation events to the Hero assigned in the inspector. Each public method forwards to
 * the Hero method of the same name and has no logic of its own, so animation clips on this object
 * can trigger hero actions.
 */
using UnityEngine;

public class HeroAnimHelper : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before any event fires, because every method dereferences it without a
	/// check.
	/// </summary>
	public Hero hero;
	
	// Use this for initialization
	private void Start()
	{
	
	}
	
	// Update is called once per frame
	private void Update()
	{
	
	}

	public void SpawnTransition1Effect()
	{
		hero.SpawnTransition1Effect();
	}
	
	public void SpawnTransition2Effect()
	{
		hero.SpawnTransition2Effect();
	}
	
	public void Hit1()
	{
		hero.Hit1();
	}
	
	public void Hit2()
	{
		hero.Hit2();
	}
	
	public void Hit3()
	{
		hero.Hit3();
	}
	
	public void Hit4()
	{
		hero.Hit4();
	}
	
	public void StopLanding()
	{
		hero.StopLanding();
	}
	
	public void StopWallJump()
	{
		hero.StopWallJump();
	}
	
	public void EndWallJump()
	{
		hero.EndWallJump();
	}
	
	public void OnLegs()
	{
		hero.OnLegs();
	}
	
	public void OnSkate()
	{
		hero.OnSkate();
	}
	
	public void ResetHitting()
	{
		hero.ResetHitting();
	}
	
	public void StopBreakPlatesTrick()
	{
		hero.StopBreakPlatesTrick();
	}
	
	public void BreakPlates()
	{
		hero.BreakPlates();
	}
}
