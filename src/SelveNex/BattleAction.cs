/*
 * Base for every battle command. The constructor binds the action to the owner's ActionExecutor
 * whose id text equals the action name and links the two through Init. ExecuteAction then hands
 * over to that executor. Availability combines the unlocked flag with the executor's own state.
 * The display name is translated from m_id on first read, and StartBattle fetches the HUD icon for
 * player pawns.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class BattleAction
	{
	    protected IBattlePawn m_owner;
		protected BattleActionType m_actionType;
		protected string m_actionName;
		protected string m_name;
	    /// <summary>
	    /// This key is used for translation and, in ability subclasses, for the Abilities table
	    /// row.
	    /// </summary>
	    protected string m_id = string.Empty;
		/// <summary>
		/// The Animator hash of the action name, computed once in the constructor.
		/// </summary>
		protected int m_animationHashID;
		protected int m_abilitySelectedSndEvent;
		protected BattleController m_battle;
	    protected ActionExecutor m_actionExecutor;
		private bool m_blocked = false;
	    private Sprite m_icon;

		public BattleAction(IBattlePawn pawn, BattleActionType actionType, string name, string id)
		{
			m_battle = SelveNexGame.ATInstance.battleController;
	        m_owner = pawn;

			m_actionType = actionType;
	        m_actionName = name;
			m_animationHashID = Animator.StringToHash(name);
	        m_id = id;

			//Find the ActionExecutor with the right ID:
	        //Go through the action executors and find the one
	        //with the correct id.
			ActionExecutor[] actionExecutors = m_owner.actionExecutors;
			int count = actionExecutors.Length;
			// The first executor whose id text equals the name wins. Several actions can share one
			// executor, as the defence options do with Defence.
			for (int i = 0; i < count; ++i)
			{
				if (actionExecutors[i].id.ToString() == m_actionName)
				{
					m_actionExecutor = actionExecutors[i];
					break;
				}
			}

			// With no match, an error is logged and a bare ActionExecutor is added to the owner's
			// BattleActions child. This ensures m_actionExecutor is set before it is used below.
			if (m_actionExecutor == null)
			{
				Debug.LogError("No valid Action Executor found for \"" + m_owner + "\" when looking for \"" + m_actionName + "\".");
	            Transform battleActions = m_owner.go.transform.Find("BattleActions");
	            m_actionExecutor = battleActions.gameObject.AddComponent<ActionExecutor>();
			}

	        // Read only after the executor is settled, because the fallback path may have just
	        // created it.
	        m_abilitySelectedSndEvent = m_actionExecutor.sndSelectAbilityEventID;
	        m_actionExecutor.Init(this);
		}

		public IBattlePawn owner
		{
			get { return m_owner; }
		}

		public string name
		{
			get
			{
	            // Translated once and cached. Assigning name replaces the cached text.
	            if (m_name == null)
	            {
	                m_name = TextUtils.Translate(m_id, LocalizationType.Combat);
	            }

				return m_name;
			}
	        set
	        {
	            m_name = value;
	        }
		}

		public virtual string description
		{
			get { return string.Empty; }
		}

		public virtual AttackType type
		{
			get { return AttackType.None; }
	        set {}
		}

	    public int animationID
	    {
	        get { return m_animationHashID; }
	    }

		public BattleActionType actionType
		{
			get { return m_actionType; }
		}

	    public virtual bool isUnlocked
	    {
			get { return true; }
	    }
	    
		public virtual bool isAvailable
		{
	        // Subclasses that override this decide for themselves whether to keep the executor
	        // check.
	        get { return isUnlocked && m_actionExecutor.isAvailable; }
	    }

		public virtual int cost
		{
			get { return 0; }
	        set { }
		}

	    public Sprite icon
	    {
	        get { return m_icon; }
	    }

		public int abilitySelectedSndvent
		{
			get { return m_abilitySelectedSndEvent; }
		}

	    public ActionExecutor executor
	    {
	        get { return m_actionExecutor; }
	    }

		public bool isBlocked
		{
			get { return m_blocked; }
			set { m_blocked = value; }
		}

		public virtual void StartBattle()
		{
			// Only player pawns get an icon, so icon stays null for every other pawn.
			if (m_owner != null && m_owner.team == Team.Player)
	        {
	            ATPlayerPawn.PlayerType playerType = (m_owner as ATPlayerPawn).playerType;

	            m_icon = Singleton<InGameUI>.Instance.BattleHUD.GetAbilityIcon(playerType, m_actionExecutor.id);
	        }
	    }

	    public bool PreSelectAction()
	    {
	        return m_actionExecutor.PreSelectAction();
	    }

		public virtual void ExecuteAction(EndActionCallBack endAction)
		{
	        m_actionExecutor.ExecuteAction(endAction);
		}
	}
}
