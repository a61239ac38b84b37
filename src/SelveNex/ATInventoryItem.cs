/*
 * Base for inventory item assets. Each asset is initialised once with its id, localized text and
 * sound event, then queried for cost, availability and targeting, and used through UseItem.
 * UseItem takes one unit from the player's ATItemsManager or from the AI pawn's own inventory,
 * plays the use sound and spawns a VFX on each target, and returns a duration. Subclasses apply
 * their effect first and then call it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public abstract class ATInventoryItem : ScriptableObject
	{
		[SerializeField]
		private string m_id;
		[SerializeField]
		private ItemType m_type;
		[SerializeField]
		private Sprite m_icon;
		[SerializeField]
		private string m_sndUseItem;
		[SerializeField]
		protected VFXPool.ObjectType m_vfxType;
		[SerializeField]
		protected TargetType m_targetType = TargetType.Friendly;
		[SerializeField]
		[HideInInspector]
		protected int m_sndUseItemEventID;
		/// <summary>
		/// Init sets this from the asset name and id returns it, so the id is an ItemsList member
		/// value rather than m_id.
		/// </summary>
		[SerializeField, HideInInspector]
		private ATItemsManager.ItemsList m_itemType;
		private string m_title;
		private string m_description;
		[SerializeField]
		protected List<int> m_cost;
		[SerializeField]
		protected List<ATItemShopData> m_shopData;
		protected bool m_canSeeDeadPeople;
		private ATVFXObject m_currentVFX;

		public int id
		{
			get { return (int)m_itemType; }
		}

		public string title
		{
			get { return m_title; }
		}

		public string description
		{
			get { return m_description; }
		}

		public Sprite icon
		{
			get { return m_icon; }
		}

		public ItemType type
		{
			get { return m_type; }
		}

		public int sndEvent
		{
			get { return m_sndUseItemEventID; }
		}

		public virtual TargetType targetType
		{
			get { return m_targetType; }
		}

		public virtual bool canSeeDeadPeople
		{
			get { return false; }
		}

		public virtual int size
		{
			get { return 1; }
		}

		public virtual int priority
		{
			get { return 0; }
		}

		public virtual int cost
		{
			get { return GetCost(); }
		}

		public virtual bool isAvailable
		{
			// True outside battle or outside a tutorial; in a tutorial battle the tutorial
			// director's itemsAreAvailable flag decides.
			get { return SelveNexGame.ATInstance.inGameState != InGameState.Battle || !SelveNexGame.ATInstance.battleController.isTutorial || (SelveNexGame.ATInstance.battleController.playerBattleDirector as TutorialPlayerBattleDirector).itemsAreAvailable; }
		}

		public virtual List<ATItemShopData> shopData
		{
			get { return m_shopData; }
		}

		public virtual IBattlePawn SetAITarget(IBattlePawn owner)
		{
			return null;
		}

		public virtual void Init()
		{
			if (m_sndUseItem != string.Empty)
			{
				m_sndUseItemEventID = Fabric.EventManager.GetIDFromEventName(m_sndUseItem);
			}

			// The asset name must match an ItemsList member exactly, or Enum.Parse throws.
			m_itemType = (ATItemsManager.ItemsList)System.Enum.Parse(typeof(ATItemsManager.ItemsList), name);

			m_canSeeDeadPeople = false;

			// m_id serves only as the localization key; the description key appends _Desc to it.
			m_title = TextUtils.Translate(m_id, LocalizationType.Items);
			m_description = TextUtils.Translate(m_id + "_Desc", LocalizationType.Items);
		}

		protected virtual int GetCost()
		{
			// m_cost holds one price per party level, starting at level 1. At level 3 index 2 is
			// read, which needs at least three entries; with fewer, an error is logged and 0 is
			// returned.
			int index = SelveNexGame.ATInstance.playerProgress.level - 1;
			if(m_cost.Count - 1 >= index)
			{
				return m_cost[index];
			}
			else
			{
				Debug.LogError($"Item cost not set for current party level ({index + 1}).");
			}
			return 0;
		}

		public virtual float UseItem(IBattlePawn instigator, List<IBattlePawn> targets)
		{
			if (instigator.team == Team.Player)
			{
				Singleton<ATItemsManager>.Instance.UseItem(this);
			}
			else
			{
				(instigator.info as AIPawnInfo).inventory.UseItem(this);
			}

			if (m_sndUseItemEventID != 0)
			{
				Fabric.EventManager.Instance.PostEvent(m_sndUseItemEventID, Fabric.EventAction.PlaySound, instigator.go);
			}

			// Returned as is when the item has no VFX; otherwise each target's PlayVFX overwrites
			// it, so the last target's duration wins.
			float timer = 1.0f;
			if ((int)m_vfxType != 0)
			{
				int vfxType = (int)m_vfxType;
				for (int i = 0; i < targets.Count; i++)
				{
					Vector3 vfxPosition = targets[i].pos;
					if (m_vfxType == VFXPool.ObjectType.UseItemGeneric ||
						m_vfxType == VFXPool.ObjectType.Heal)
					{
						// These two VFX types are raised by half the target's height.
						vfxPosition += targets[i].info.height * 0.5f * Vector3.up;
					}
					m_currentVFX = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool(vfxType, vfxPosition);
					timer = m_currentVFX.PlayVFX(vfxType);
				}
			}
			return timer;
		}
	}
}
