using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // The menus of play: the in-game menu InGameUI pushes, the notebook pause menu it opens, and
    // the shop.
    [Collection("Engine")]
    public class InGameMenuTests
    {
        // The game in exploration with what its scenes hold for play: the items manager, the menus
        // and the in-game UI, which has pushed its menu.
        static SelveNexGame InGame()
        {
            SelveNexGame game = TestScene.StartGame(g => UnityEngine.Debug.quiet = true);
            GameObject prefabs = TestScene.Prefabs;
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraController>();
            Build<ATItemsManager>("ItemsManager", m => Set(m, "m_startingItems", new List<StartingInventoryItem>()));
            Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
            Build<MenuManager>("MenuManager", m => Set(m, "menuDefs", new List<FrontendMenuDef>
            {
                new FrontendMenuDef { prefab = InGameUIMenuPrefab(prefabs), locator = canvas },
                new FrontendMenuDef { prefab = PauseMenuPrefab(prefabs), locator = canvas },
                new FrontendMenuDef { prefab = ShopMenuPrefab(prefabs), locator = canvas },
            }));
            TestScene.InGameUI(canvas);
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded, 120));
            game.worldLoadedFirstTime = true;
            Assert.True(Engine.RunUntil(() => MenuManager.Instance.CurrentMenu is InGameUIMenu, 10));
            Engine.RunFrames(1);
            game.SetGameState(InGameState.Exploration);
            return game;
        }

        // The pad button held for one frame, then released.
        static void Press(SelveNexGame game, InputManager.ButtonFlags button)
        {
            string name = game.inputManager.GetButtonName(button);
            Input.SetButton(name, true);
            Engine.RunFrames(1);
            Input.SetButton(name, false);
            Engine.RunFrames(2);
        }

        static string MixSnapshot()
        {
            return ((AudioMixer)Field(MixSystemController.Instance, "m_masterMixer").GetValue(MixSystemController.Instance)).currentSnapshot.name;
        }

        // The player has the money and opens the shop: what ShopTrigger does on B (the shop handed
        // to the shop menu, which is pushed); the grid fills as the menu's open clip plays.
        static ShopHUD OpenShop(SelveNexGame game, ATShop shop, int money)
        {
            game.playerProgress.money = money;
            game.uiEventBus.FireEvent(new ATUIEvent.ShopOpenEvent(shop));
            ShopMenu menu = (ShopMenu)MenuManager.Instance.PushMenu(typeof(ShopMenu));
            ShopHUD grid = menu.GetComponentInChildren<ShopHUD>();
            Assert.True(Engine.RunUntil(() => grid.GetSelectedItem() != null, 60));
            return grid;
        }

        // A shop of the Candy Kingdom, its stock rolled from the seed.
        static ATShop Shop(SelveNexGame game)
        {
            game.random = new Sellaren.Random(7);
            return Build<ATShop>("Shop", s => Set(s, "m_shopLocation", GameRegion.CandyKingdom));
        }

        // A purchase's clip plays out: the shop takes input again.
        static void AwaitPurchase()
        {
            Assert.True(Engine.RunUntil(() => MenuManager.Instance.CurrentMenu.IsActive, 60));
        }

        static int ItemsBought()
        {
            return (int)Field(AchievementManager.Instance, "m_itemsBought").GetValue(AchievementManager.Instance);
        }

        static void PressRight(SelveNexGame game)
        {
            string stick = game.inputManager.GetAxisName(InputManager.Axis.LeftStickX);
            Input.SetAxis(stick, 1f);
            Engine.RunFrames(1);
            Input.SetAxis(stick, 0f);
            Engine.RunFrames(1);
        }

        [Fact]
        public void StartPausesIntoTheNotebookAndBackResumes()
        {
            SelveNexGame game = InGame();
            Assert.True(InGameUI.Instance.ExplorationHUD.IsVisible);

            Press(game, InputManager.ButtonFlags.ButtonStart);
            Assert.IsType<PauseMenuMain>(MenuManager.Instance.CurrentMenu);
            Assert.True(game.IsPaused);
            Assert.Equal("Pause", MixSnapshot());
            Assert.False(InGameUI.Instance.ExplorationHUD.IsVisible);

            Press(game, InputManager.ButtonFlags.ButtonB);
            Assert.True(Engine.RunUntil(() => MenuManager.Instance.CurrentMenu is InGameUIMenu, 10));
            Assert.False(game.IsPaused);
            Assert.Equal("Default", MixSnapshot());
            Assert.True(InGameUI.Instance.ExplorationHUD.IsVisible);
            Assert.Empty(TestScene.Errors);
        }

        // Finn stands before the shop: A buys the selected item, and he does not jump (the shop
        // keeps the party still).
        [Fact]
        public void BuyingTheSelectedItemSpendsItsCostAndAddsItToTheInventory()
        {
            SelveNexGame game = InGame();
            // The actors' root and the battle controller, which the hero's battle actions look up.
            new GameObject("[Actors]");
            SelveNex.Player.WorldScenes.BattleController();
            TestScene.Ground();
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            var states = TestScene.SpawnParty(game, ATPlayerPawn.PlayerType.Finn)[0].GetComponent<ATPlayerStateMachine>();
            Assert.True(Engine.RunUntil(() => TestScene.Is(states, ATPlayerStateMachine.States.Idle), 10));
            ATShop shop = Shop(game);
            ShopHUD grid = OpenShop(game, shop, 1000);
            ATInventoryItem item = grid.GetSelectedItem();
            int stock = shop.GetStock().healingItems[item];

            Press(game, InputManager.ButtonFlags.ButtonA);

            Assert.Equal(1000 - item.cost, game.playerProgress.money);
            Assert.Equal(1, ATItemsManager.Instance.GetItemQuantity(item.id));
            Assert.Equal(stock - 1, shop.GetStock().healingItems[item]);
            Assert.Equal(1, ItemsBought());
            Assert.True(TestScene.Is(states, ATPlayerStateMachine.States.Idle));
            Assert.Empty(TestScene.Errors);
        }

        // The first item bought out, with its price left over: it is refused as sold out; the
        // next item dearer than that is refused as too dear.
        [Fact]
        public void ShopRefusesSoldOutItemsAndItemsThePlayerCannotAfford()
        {
            SelveNexGame game = InGame();
            ATShop shop = Shop(game);
            var stock = new List<KeyValuePair<ATInventoryItem, int>>(shop.GetStock().healingItems);
            ATInventoryItem first = stock[0].Key;
            int dear = stock.FindIndex(s => s.Key.cost > first.cost);
            Assert.True(dear > 0);
            ShopHUD grid = OpenShop(game, shop, first.cost * (stock[0].Value + 1));
            InventoryButton button = grid.GetGridElements()[0];
            for (int i = 0; i < stock[0].Value; i++)
            {
                Press(game, InputManager.ButtonFlags.ButtonA);
                AwaitPurchase();
            }
            Assert.True(button.SoldOut);

            Press(game, InputManager.ButtonFlags.ButtonA);
            for (int i = 0; i < dear; i++) PressRight(game);
            Assert.Same(stock[dear].Key, grid.GetSelectedItem());
            Press(game, InputManager.ButtonFlags.ButtonA);

            Assert.Equal(first.cost, game.playerProgress.money);
            Assert.Equal(stock[0].Value, ATItemsManager.Instance.GetItemQuantity(first.id));
            Assert.Equal(0, ATItemsManager.Instance.GetItemQuantity(stock[dear].Key.id));
            Assert.Equal(stock[0].Value, ItemsBought());
            Assert.Empty(TestScene.Errors);
        }
    }
}
