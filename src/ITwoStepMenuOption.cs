/*
 * Contract for menu options that can be switched on with Activate and off with Deactivate.
 */
using UnityEngine;

namespace Sellaren
{
    public interface ITwoStepMenuOption
    {
        void Activate();
        void Deactivate();
    }
}
