/*
 * Builds the battle HUD, the combat result screen and the analyze panel from prefabs under their
 * locator transforms when this object wakes, and publishes each instance on the InGameUI singleton
 * so other code can reach it. On destroy it clears those references again.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    public class BattleUI : BaseObject {

        [SerializeField]
        private BattleHUD m_battleHUDPrefab = null;
        [SerializeField]
        private Transform m_battleHUDLocator = null;

        [SerializeField]
        private CombatResultScreen m_battleResultsPrefab = null;
        [SerializeField]
        private Transform m_battleResultsLocator = null;

        [SerializeField]
        AnalyzeController m_analyzePrefab = null;
        [SerializeField]
        Transform m_analyzeLocator = null;

        protected override void Awake() {
            base.Awake();

            // Only the battle HUD gets an Initialize call, made right after instantiation; the
            // result screen and analyze panel are created without one.
            InGameUI.Instance.BattleHUD = Instantiate<BattleHUD>(m_battleHUDPrefab, m_battleHUDLocator);
            InGameUI.Instance.BattleHUD.Initialize();
            InGameUI.Instance.BattleResultScreenHUD = Instantiate<CombatResultScreen>(m_battleResultsPrefab, m_battleResultsLocator);
            InGameUI.Instance.AnalyzeHUD = Instantiate<AnalyzeController>(m_analyzePrefab, m_analyzeLocator);
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            // Clearing is skipped when not playing or when InGameUI no longer exists, so teardown
            // does not touch a missing singleton.
            if (Application.isPlaying && InGameUI.HasInstance) {
                InGameUI.Instance.BattleHUD = null;
                InGameUI.Instance.BattleResultScreenHUD = null;
                InGameUI.Instance.AnalyzeHUD = null;
            }
        }
    }
}
