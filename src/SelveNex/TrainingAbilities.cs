/*
 * Holds the inspector-set list of training ability entries in a singleton and hands out their
 * icons. Each TrainingAbility is a serialized record of an ability's type, upgrade type, player
 * type, unlock flag, icons per upgrade stage and localization IDs. Most of its fields have
 * read/write properties, while ConditionalUnlock and PlayerType are read-only. GetAbilityIcon
 * picks an entry purely by list position, so the inspector order of TrainingAbilityList decides
 * which icon each player type gets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
	public class TrainingAbilities : Singleton<TrainingAbilities>
	{

		/// <summary>
		/// Order matters here: GetAbilityIcon reads fixed offsets into this list, so a Marceline
		/// query with a given index needs at least 17 + index entries.
		/// </summary>
		[FormerlySerializedAs("m_TrainingAbilityList")]
		[SerializeField] internal List<TrainingAbility> TrainingAbilityList;

        public Sprite GetAbilityIcon(ATPlayerPawn.PlayerType playerType, int index)
        {
            // Each player type starts at a fixed offset and index is added to it; for example Jake
            // with index 1 reads element 11. A result past the end of the list throws from the
            // List indexer, and any other player type returns null.
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    return TrainingAbilityList[7 + index].Icon;
                case ATPlayerPawn.PlayerType.Jake:
                    return TrainingAbilityList[10 + index].Icon;
                case ATPlayerPawn.PlayerType.Marceline:
                    return TrainingAbilityList[16 + index].Icon;
                case ATPlayerPawn.PlayerType.BMO:
                    return TrainingAbilityList[13 + index].Icon;
                default:
                    return null;
            }

        }

	}
	[System.Serializable]
	public class TrainingAbility
	{
		[FormerlySerializedAs("type")]
		[SerializeField] private AbilityType m_type;

		[FormerlySerializedAs("upgradeType")]
		[SerializeField] private AbilitiesList m_upgradeType;

		[FormerlySerializedAs("playerType")]
		[SerializeField] private ATPlayerPawn.PlayerType m_playerType;

		[FormerlySerializedAs("conditionalUnlock")]
		[SerializeField] private bool m_conditionalUnlock;

		[FormerlySerializedAs("icon")]
		[SerializeField] private Sprite m_icon;

		[FormerlySerializedAs("level3Icon")]
		[SerializeField] private Sprite m_level3Icon;

		[FormerlySerializedAs("level5Icon")]
		[SerializeField] private Sprite m_level5Icon;

		[FormerlySerializedAs("level7Icon")]
		[SerializeField] private Sprite m_level7Icon;

		[FormerlySerializedAs("nameID")]
		[SerializeField] private string m_nameID;

		[FormerlySerializedAs("descID")]
		[SerializeField] private string m_descID;
		[SerializeField]
		private string m_locationDescID;
		
		public Sprite Icon
		{
			get { return m_icon; }
			set { m_icon = value; }
		}

		public AbilityType Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public AbilitiesList UpgradeType
		{
			get { return m_upgradeType; }
			set { m_upgradeType = value; }
		}

		public bool ConditionalUnlock
		{
			get { return m_conditionalUnlock; }
		}

		public Sprite Level5Icon
		{
			get { return m_level5Icon; }
			set { m_level5Icon = value; }
		}

		public Sprite Level7Icon
		{
			get { return m_level7Icon; }
			set { m_level7Icon = value; }
		}

		public Sprite Level3Icon
		{
			get { return m_level3Icon; }
			set { m_level3Icon = value; }
		}

        public string locationDesc
        {
            // An empty ID is returned as is, skipping translation; any other ID is looked up
            // through TextUtils.Translate in the Combat localization table.
            get{ return m_locationDescID == string.Empty ? m_locationDescID : TextUtils.Translate(m_locationDescID, LocalizationType.Combat); }
        }

        public Sprite LevelIcon(UpgradeInterval upgradeStage)
        {
            // Maps the three upgrade sub-stages to the level 3, 5 and 7 icons in that order; any
            // other stage gives null.
            switch (upgradeStage)
            {
                case UpgradeInterval.Sub_1:
                    return m_level3Icon;
                case UpgradeInterval.Sub_2:
                    return m_level5Icon;
                case UpgradeInterval.Sub_3:
                    return m_level7Icon;
                default:
                    return null;
            }
        }

		public string NameID
		{
			get { return m_nameID; }
			set { m_nameID = value; }
		}

		public string DescID
		{
			get { return m_descID; }
			set { m_descID = value; }
		}

		public ATPlayerPawn.PlayerType PlayerType
		{
			get { return m_playerType; }
		}

	}

}
