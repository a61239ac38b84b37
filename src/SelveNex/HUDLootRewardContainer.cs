/*
 * Shows one, two or three rewards on the HUD by turning on one of three layouts, chosen by how
 * many rewards arrived. Awake creates one item per anchor and groups the items by layout. OnEnable
 * subscribes to player progress events, so a batch of rewards runs as start (clear), one
 * HandleRewards call per reward (collect), then complete (show). A single item reward instead
 * clears the layouts and fills the first one at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
  public class HUDLootRewardContainer : MonoBehaviour
  {
    [SerializeField]
    private GameObject m_HUDLootItemPrefab = null;
    
    [SerializeField]
    private List<Transform> m_itemAnchors = null;

    [SerializeField]
    private List<GameObject> m_itemConfigs = null;

    private HUDLootItemLocation[] m_HUDLootItems = null;
    
    private List<Reward> m_currentRewards = null;

    private void Awake()
    {
      m_currentRewards = new List<Reward>();
      
      m_HUDLootItems = new HUDLootItemLocation[3];
      for (int i = 0; i < m_HUDLootItems.Length; i++)
      {
        m_HUDLootItems[i] = new HUDLootItemLocation();
        m_HUDLootItems[i].HUDLootItemList = new List<HUDLootItem>();
      }

      // Anchor 0 goes to layout 0, anchors 1 and 2 to layout 1, and anchors from 3 on to layout 2.
      // With six anchors the layouts hold 1, 2 and 3 items, so layout n has one slot for each of
      // n+1 rewards.
      int configPos = 0;
      for(int i=0;i<m_itemAnchors.Count;i++)
      {        
        GameObject scoreablePrefab = Instantiate(m_HUDLootItemPrefab, m_itemAnchors[i], false);
        HUDLootItem item = scoreablePrefab.GetComponent<HUDLootItem>();
        m_HUDLootItems[configPos].HUDLootItemList.Add(item);
        configPos = i<2 && i>=0 ? 1 : 2;
      }
    }

    public void OnEnable()
    {
      SelveNexGame atGame = SelveNexGame.ATInstance;
      if(atGame.playerProgress!=null)
      {
        atGame.playerProgress.OnRewardReceivedOnlyItemHandler += HandleItemReward;
        atGame.playerProgress.OnRewardReceived += HandleRewards;
        atGame.playerProgress.OnRewardsReceivedStart += StartRewardGiving;
        atGame.playerProgress.OnRewardsReceivedComplete += ShowAllRewards;
      }
    } 

    public void OnDisable()
    {
      // HasInstance is checked before ATInstance is read, so nothing is unsubscribed when no Game
      // singleton exists.
      if(Singleton<Game>.HasInstance && SelveNexGame.ATInstance.playerProgress!=null)
      {
        SelveNexGame atGame = SelveNexGame.ATInstance;
        atGame.playerProgress.OnRewardReceivedOnlyItemHandler -= HandleItemReward;
        atGame.playerProgress.OnRewardReceived -= HandleRewards;
        atGame.playerProgress.OnRewardsReceivedStart -= StartRewardGiving;
        atGame.playerProgress.OnRewardsReceivedComplete -= ShowAllRewards;
      } 
    }

    /// <summary>
    /// Clean lists.
    /// </summary>
    public void ClearCurrentItems()
    {
      m_currentRewards.Clear();
      HideAnchors();
    }
    
    /// <summary>
    /// Listener for the OnRewardReceived event
    /// </summary>
    public void HandleRewards(Reward reward)
    {
      m_currentRewards.Add(reward);
    }

    /// <summary>
    /// Listener for the OnRewardReceivedOnlyItemHandler event
    /// </summary>
    public void HandleItemReward(ItemReward itemReward)
    {
      ClearCurrentItems();
      // Layout 0 holds only the item built on anchor 0.
      m_itemConfigs[0].SetActive(true);
      m_HUDLootItems[0].HUDLootItemList[0].SetItemReward(itemReward);
    }

    /// <summary>
    /// Listener for the OnRewardsReceivedStart event
    /// </summary>
    public void StartRewardGiving()
    {
      ClearCurrentItems();
    }

    /// <summary>
    /// Listener for the OnRewardsReceivedComplete event
    /// </summary>
    public void ShowAllRewards()
    {
      int rewardsCount = m_currentRewards.Count;
      // Counts outside 1 to 3 have no layout, so the method logs the error and shows nothing.
      if(rewardsCount == 0 || rewardsCount > 3)      
      {
        UnityEngine.Debug.LogError("HUDLootRewardContainer try to display more than 3 item");
        return;
      }

      // With two rewards, panelPos is 1, and that layout's two items take rewards 0 and 1 in the
      // order they arrived.
      int panelPos = rewardsCount-1;
      m_itemConfigs[panelPos].SetActive(true);
      for(int i=0;i<rewardsCount;i++)
      {
        m_HUDLootItems[panelPos].HUDLootItemList[i].SetReward(m_currentRewards[i]);
      }
    }

    private void HideAnchors()
    {
      // Expects m_itemConfigs to hold at least three layouts.
      for(int i=0;i<3;i++)
      {
        m_itemConfigs[i].SetActive(false);
      }
    }

    public class HUDLootItemLocation      
    {
      public List<HUDLootItem> HUDLootItemList;    
    }
  }
}
