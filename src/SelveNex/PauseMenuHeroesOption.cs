/*
 * Draws one hero's entry in the hero tab: name, HP text, training info, and a row of hearts
 * rebuilt from the pool on each update. Hearts are filled to the hero's current health, and any
 * heart restored since the last count plays an animation; one of those hearts carries the caller's
 * completion callback.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Sellaren.SelveNex
{
  public class PauseMenuHeroesOption : FrontendMenuOption
  {
	[SerializeField]
	private TextMeshProUGUI nameText;

	[SerializeField]
	private TextMeshProUGUI hpText;

	[SerializeField]
	private Transform heartsContainer;

	[SerializeField]
	private TrainingCharacterInfo trainingCharacterInfo;

	private List<Heart> m_hearts = new List<Heart>( 20 );

	public void SetHearts( ATPlayerPawn playerPawn, int prevHeartCount, AnimatorWrapper.ParameterChangedDelegate callback )
	{
	  ClearHearts();

	  for ( int i = 0, iMax = playerPawn.info.totalHearts; i < iMax; i++ )
	  {
		Heart heart = (Heart)Singleton<GeneralPool>.Instance.GetFromPool( 33, Vector3.zero, true );

		int heartsLeft = playerPawn.info.heartsLeft;
		// Hearts below the last one are full, the last one shows the partial remainder, and the
		// rest are empty: 5 total, 3 left and a remainder of 0.4 give 1, 1, 0.4, 0, 0.
		if ( i < heartsLeft - 1 )
		{
		  heart.SetFillAmount( 1.0f, false );
		}
		else if ( i == heartsLeft - 1 )
		{
		  heart.SetFillAmount( playerPawn.info.healthRemainder, false );
		}
		else
		{
		  heart.SetFillAmount( 0.0f, false );
		}

		heart.transform.SetParent( heartsContainer );
		heart.transform.localScale = Vector3.one;
		m_hearts.Add( heart );

		// With prevHeartCount 2 and 3 hearts left, hearts 1 and 2 animate and heart 1 gets the
		// callback; a previous count of 0 plays nothing.
		bool isRestoredHeart = prevHeartCount > 0 && i < heartsLeft && i >= prevHeartCount - 1;
		if ( isRestoredHeart )
		{
		  heart.PlayRestoreAnim( i == prevHeartCount - 1 ? callback : null );
		}
	  }
	}

	private void ClearHearts()
	{
	  // Each heart is detached before Destroy so the container loses it at once rather than at
	  // frame end.
	  while ( m_hearts.Count > 0 )
	  {
		Heart heart = m_hearts[ 0 ];
		heart.transform.SetParent( null );
		Destroy( heart.gameObject );
		m_hearts.RemoveAt( 0 );
	  }
	}

	public void SetTrainingInfo( ATPlayerPawn playerPawn )
	{
	  trainingCharacterInfo.Setup( playerPawn );
	}

	public void SetHPText( string newHpText )
	{
	  hpText.text = newHpText;
	}

	public override void SetText( string text )
	{
	  nameText.text = text;
	}
  }
}
