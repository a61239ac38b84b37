/*
 * Swaps albedo textures on listed materials once a given quest is completed. On enable it checks
 * the quest log at once if player progress is loaded, and otherwise defers the check to the
 * progress load-complete event. SwapTextures is also public so that a cutscene can trigger the
 * swap directly.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class FireKingdomTextureSwapper : Singleton<FireKingdomTextureSwapper>
    {
        [SerializeField]
        private Quest m_swapTexturesAfterQuestComplete;
        [SerializeField]
        private TextureSwap[] m_texturesToSwap;

        private int m_propertyTextureAlbedoID;

        protected override void Awake()
        {
            base.Awake();
            this.m_propertyTextureAlbedoID = Shader.PropertyToID("_TextureAlbedo");
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Before progress has loaded the quest log cannot be checked, so the check waits for
            // OnLoadComplete.
            if (!SelveNexGame.ATInstance.playerProgress.isLoaded)
            {
                SelveNexGame.ATInstance.playerProgress.OnLoadComplete += this.CheckTextureSwap;
            }
            else
            {
                this.CheckTextureSwap();
            }
        }

        private void CheckTextureSwap()
        {
            QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
            if(questLog.HasCompletedQuest(this.m_swapTexturesAfterQuestComplete))
            {
                this.SwapTextures();
            }
        }

        public void SwapTextures()
        {
            int arrayLength = this.m_texturesToSwap.Length;
            for(int i = 0; i < arrayLength; i++)
            {
                // Entries with no material are skipped; the texture may be null and is set as
                // given.
                if(this.m_texturesToSwap[i].material != null)
                {
                    this.m_texturesToSwap[i].material.SetTexture(this.m_propertyTextureAlbedoID, this.m_texturesToSwap[i].textureToSwap);
                }
            }
        }

        [System.Serializable]
        private class TextureSwap
        {
            public Material material;
            public Texture textureToSwap;
        }
    }
}
