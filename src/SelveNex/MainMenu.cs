using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Title menu, pushed by FrontendUI once progress has loaded. New game resets the progress
    /// and continue keeps the saved one; both load the overworld. Continue is offered only when a
    /// save exists, so the options are rebuilt on every open.
    /// </summary>
    public class MainMenu : FrontendMenuOptionsList, IMenuActionDefiner
    {
        public enum MenuAction
        {
            NewGame,
            Continue,
            Quit
        }

        private const string GAME_START_SCENE = "Overworld";

        System.Type IMenuActionDefiner.GetActionIndexType()
        {
            return typeof(MainMenu.MenuAction);
        }

        /// <summary>
        /// Left empty: which options show depends on the save, known only when the menu opens.
        /// </summary>
        protected override void BuildOptionsList()
        {
        }

        protected override void OnMenuOpen()
        {
            CreateOptions();

            base.OnMenuOpen();
        }

        private void CreateOptions()
        {
            ClearOptions();

            bool hasSavedGame = !SelveNexGame.ATInstance.playerProgress.newGame;

            for (int i = 0; i < optionDefinitions.Count; ++i)
            {
                MenuOptionDef optionDef = optionDefinitions[i];

                if (!hasSavedGame && IsContinueOption(optionDef))
                {
                    continue;
                }

                FrontendMenuOption option = CreateOption(optionPrefab, optionDef.actions, optionDef.textId);
                option.gameObject.SetActive(true);

                AddOption(option);
            }

            // The options are created disabled; this enables them with the menu.
            SetMenuActive(true);
        }

        private bool IsContinueOption(MenuOptionDef optionDef)
        {
            return optionDef.actions != null && optionDef.actions.Exists(x => x.menuAction == (MenuActionType)MenuAction.Continue);
        }

        protected override void ExecuteMenuAction(MenuActionType actionType)
        {
            base.ExecuteMenuAction(actionType);

            switch ((MenuAction)actionType)
            {
                case MenuAction.NewGame:
                    SelveNexGame.ATInstance.playerProgress.Reset();
                    StartGame();
                    break;

                case MenuAction.Continue:
                    StartGame();
                    break;

                case MenuAction.Quit:
                    Application.Quit();
                    break;
            }
        }

        private void StartGame()
        {
            CloseMenu();
            SelveNexGame.ATInstance.LoadGame(GAME_START_SCENE);
        }
    }
}
